using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Media;

namespace Nop.Plugin.TeldeRio.Extensions;

public static class IPictureServiceExtensions
{
    /// <summary>
    /// Returns null when Pictures is null and an empty list when it is empty. Otherwise it returns
    /// one ID per picture, in input order.
    /// </summary>
    public static async Task<List<int>> SaveProductPicturesFromURLsAsync(this IPictureService pictureService, ProductBaseEditModel productUpdateModel, IPictureSourceService pictureSourceService
        , IPictureDownloadService pictureDownloadService)
    {
        ArgumentNullException.ThrowIfNull(pictureService, nameof(pictureService));
        ArgumentNullException.ThrowIfNull(pictureSourceService, nameof(pictureSourceService));
        ArgumentNullException.ThrowIfNull(pictureDownloadService, nameof(pictureDownloadService));
        ArgumentNullException.ThrowIfNull(productUpdateModel, nameof(productUpdateModel));
        if (productUpdateModel.Pictures is null)
            return null;

        var pictureIds = new List<int>();

        var legitProductPictures = productUpdateModel.Pictures;

        if (legitProductPictures.Any())
        {
            foreach (var legitProductPicture in legitProductPictures)
            {
                // An Id of 0 is kept without a lookup. A non-zero Id is kept only if that picture
                // exists; otherwise the URL is used.
                if (legitProductPicture.Id != null &&
                    (legitProductPicture.Id == 0 ||
                    await pictureService.GetPictureByIdAsync(legitProductPicture.Id.Value) != null))
                {
                    pictureIds.Add(legitProductPicture.Id.Value);
                    continue;
                }

                var productPictureUrl = legitProductPicture.Url;

                // A picture already known for this URL is reused instead of downloaded again. A
                // null or non-positive result means none is known.
                int? pictureIdFromService = await pictureSourceService.GetIdByUrlAsync(productPictureUrl);
                if (pictureIdFromService > 0)
                {
                    pictureIds.Add(pictureIdFromService.Value);
                    continue;
                }

                // Downloads and stores the picture under the product name, adding the returned ID.
                var pictureId = await pictureDownloadService.StoreAsync(productPictureUrl, productUpdateModel.Name);
                pictureIds.Add(pictureId);
            }
        }

        return pictureIds;
    }
}
