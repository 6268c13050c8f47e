using Newtonsoft.Json;
using Nop.Core.Domain.Catalog;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;
using Nop.Services.Common;
using Nop.Services.Shipping;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Keeps the names of a product's shipping methods as a generic attribute of the product
/// </summary>
public class ProductShippingMethodsService(
    IShippingService shippingService,
    IProductService productService,
    IGenericAttributeService genericAttributeService) : IProductShippingMethodsService
{
    /// <summary>
    /// The attribute value is a JSON array of shipping method names.
    /// </summary>
    private const string SHIPPING_METHODS_KEY = "TeldeRio.ShippingMethods";

    public async Task<List<ShippingMethodViewModel>> GetShippingMethodsAsync()
    {
        var shippingMethods = await shippingService.GetAllShippingMethodsAsync();

        return shippingMethods
            .Select(sm => new ShippingMethodViewModel { Id = sm.Id, Name = sm.Name })
            .ToList();
    }

    /// <summary>
    /// Null input changes nothing. Only the names are stored, and an empty list stores null instead
    /// of "[]".
    /// </summary>
    public async Task SetProductShippingMethodsAsync(int productId, bool creation, List<ProductShippingMethodViewModel> shippingMethods)
    {
        if (shippingMethods is null)
            return;

        var product = await productService.GetProductByIdAsync(productId);
        var names = shippingMethods.Select(sm => sm.Name).ToList();

        await genericAttributeService.SaveAttributeAsync(product, SHIPPING_METHODS_KEY, names.Any() ? JsonConvert.SerializeObject(names) : null);
    }

    /// <summary>
    /// A null product id, or a product with no stored value, yields an empty list.
    /// </summary>
    public async Task<List<string>> GetShippingNamesAsync(int? productId)
    {
        if (productId is null)
            return new List<string>();

        var names = await genericAttributeService.GetAttributeAsync<Product, string>(productId.Value, SHIPPING_METHODS_KEY);

        // The stored value must be a JSON array of strings, as written by
        // SetProductShippingMethodsAsync.
        return names is null ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(names);
    }
}
