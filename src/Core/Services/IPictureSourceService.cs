using Nop.Plugin.TeldeRio.Core.Domain;

namespace Nop.Plugin.TeldeRio.Core.Services;

public interface IPictureSourceService
{
    /// <summary>
    /// The nullable result leaves room for URLs with no recorded picture id.
    /// </summary>
    Task<int?> GetIdByUrlAsync(string url);

    Task SetIdByUrlAsync(int pictureId, string url);

    Task<List<PictureToPictureSource>> GetSourcesAsync(int pictureId, PictureSourceTypeEnum type);

    Task<PictureToPictureSource> GetSourceAsync(int pictureId, PictureSourceTypeEnum type);

    Task GenerateSourcePictureAsync(PictureSourceTypeEnum type, Func<string, Task<int?>> action);
}
