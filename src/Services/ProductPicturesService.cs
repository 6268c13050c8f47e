using Nop.Core.Domain.Catalog;
using Nop.Services.Catalog;

namespace Nop.Plugin.TeldeRio.Services;

public class ProductPicturesService(IProductService productService) : IProductPicturesService
{
    private readonly IProductService _productService = productService;

    public async Task SyncPicturesCreateAsync(int productId, List<int> productPictureIds)
    {
        ArgumentNullException.ThrowIfNull(productPictureIds, "productPictureIds");

        if (productPictureIds.Count == 0)
            return;

        for (var i = 0; i < productPictureIds.Count; i++)
        {
            // Zero ids are skipped, not inserted.
            if (productPictureIds[i] == 0)
                continue;

            // Display order comes from the position in the input list, not the insert count, so
            // skipped zeros leave gaps: ids [5, 0, 7] give orders 1 and 3.
            ProductPicture productPicture = new()
            {
                ProductId = productId,
                PictureId = productPictureIds[i],
                DisplayOrder = i + 1
            };

            await _productService.InsertProductPictureAsync(productPicture);
        }
    }
    
    // Pictures can't be updated
    public async Task SyncPicturesUpdateAsync(int productId, List<int> productPictureIds)
    {
        ArgumentNullException.ThrowIfNull(productPictureIds, "productPictureIds");

        // An empty list returns before the delete, so existing pictures stay rather than being
        // cleared.
        if(productPictureIds.Count == 0)
            return;

        IList<ProductPicture> productPictures = await _productService.GetProductPicturesByProductIdAsync(productId);

        // All existing pictures are removed, then the list is inserted as the new set.
        for(int i = productPictures.Count - 1; i >= 0; i--)
        {
            await _productService.DeleteProductPictureAsync(productPictures.ElementAt(i));
        }

        for (var i = 0; i < productPictureIds.Count; i++)
        {
            if (productPictureIds[i] == 0)
                continue;

            ProductPicture productPicture = new()
            {
                ProductId = productId,
                PictureId = productPictureIds[i],
                DisplayOrder = i + 1
            };

            await _productService.InsertProductPictureAsync(productPicture);
        }
    }
}
