namespace Nop.Plugin.TeldeRio.Services;

public interface IPictureDownloadService
{
    /// <summary>
    /// Downloads a picture from a URL and returns an int result.
    /// </summary>
    Task<int> StoreAsync(string productPictureUrl, string productName);
}
