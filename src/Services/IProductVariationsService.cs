using Nop.Core.Domain.Catalog;
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

public interface IProductVariationsService
{
    /// <summary>
    /// Update mode decides handling; the message is written to stock quantity history.
    /// </summary>
    Task UpdateVariationsAsync(
        Product product,
        List<ProductVariationBaseEditModel> variations,
        ProductUpdateModeEnum updateMode,
        string stockQuantityHistoryMessage);
}
