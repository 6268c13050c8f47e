using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

public interface IProductAttributeAxesService
{
    Task<List<AxisModel>> GetVariationAxesAsync(int productId);

    /// <summary>
    /// Replaces the stored variation axes for the product.
    /// </summary>
    Task UpdateVariationAxesAsync(int productId, List<AxisModel> variationAxes);
}
