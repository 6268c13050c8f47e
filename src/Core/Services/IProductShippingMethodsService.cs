/*
 * Declares async operations that list shipping methods, store a product's shipping methods, and
 * read shipping names for an optional product id.
 */
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Core.Services;

public interface IProductShippingMethodsService
{
    Task<List<ShippingMethodViewModel>> GetShippingMethodsAsync();

    Task SetProductShippingMethodsAsync(int productId, bool creation, List<ProductShippingMethodViewModel> shippingMethods);

    Task<List<string>> GetShippingNamesAsync(int? productId);
}
