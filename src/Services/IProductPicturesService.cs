namespace Nop.Plugin.TeldeRio.Services;

public interface IProductPicturesService
{
    /// <summary>
    /// Separate create and update entry points for product picture links.
    /// </summary>
    Task SyncPicturesCreateAsync(int productId, List<int> productPictureIds);

    Task SyncPicturesUpdateAsync(int productId, List<int> productPictureIds);
}
