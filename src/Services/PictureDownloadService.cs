using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Infrastructure;
using Nop.Services.Logging;
using Nop.Services.Media;

namespace Nop.Plugin.TeldeRio.Services;

public class PictureDownloadService : IPictureDownloadService
{
    private readonly HttpClient _httpClient;
    private readonly IPictureService _pictureService;
    private readonly IPictureSourceService _pictureSourceService;
    private readonly ILogger _logger;

    public PictureDownloadService(
        HttpClient httpClient,
        IPictureService pictureService,
        IPictureSourceService pictureSourceService,
        ILogger logger
    )
    {
        _httpClient = httpClient;
        _pictureService = pictureService;
        _pictureSourceService = pictureSourceService;
        _logger = logger;
    }

    /// <summary>
    /// Downloads the image, stores it as a picture and records its URL. Returns the new picture id,
    /// or 0 on any failure.
    /// </summary>
    public async Task<int> StoreAsync(string productPictureUrl, string productName)
    {
        try
        {
            var response = await _httpClient.GetAsync(productPictureUrl);

            using (response)
            {
                // A non-success status throws here and ends in the catch, which returns 0.
                response.EnsureSuccessStatusCode();
                var pictureInBinary = await response.Content.ReadAsByteArrayAsync();
                // A response without a Content-Type header also throws here.
                var pictureMimeType = response.Content.Headers.ContentType.MediaType;
                var picture = await _pictureService.InsertPictureAsync(
                    pictureInBinary,
                    pictureMimeType,
                    await _pictureService.GetPictureSeNameAsync(productName),
                    validateBinary: true
                );

                // Registering the URL lets GetIdByUrlAsync find this picture later instead of
                // downloading it again.
                await _pictureSourceService.SetIdByUrlAsync(picture.Id, productPictureUrl);

                return picture.Id;
            }
        }
        catch (Exception exc)
        {
            await _logger.ErrorAsync(
                $"{Constants.LogErrorCodes.PREFIX} Picture failure for url: '{productPictureUrl}' {Constants.LogErrorCodes.PICTURE_DOWNLOAD}",
                exc
            );
            return 0;
        }
    }
}
