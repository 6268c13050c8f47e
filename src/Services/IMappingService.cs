using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Directory;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Shipping;
using Nop.Core.Domain.Stores;
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Converts platform domain entities into the plugin's API view models.
/// </summary>
public interface IMappingService
{
    CategoryViewModel MapCategory(Category category);

    /// <summary>
    /// Controllers pass the primary store currency lookup result straight in.
    /// </summary>
    CurrencyViewModel MapCurrency(Currency currency);

    DeliveryDateViewModel MapDeliveryDate(DeliveryDate deliveryDate);

    OrderExtendedViewModel MapOrder(Order order);

    ProductViewModel MapProduct(Product product);

    SpecificationAttributeViewModel MapSpecificationAttribute(SpecificationAttribute specificationAttribute);

    StoreViewModel MapStore(Store store);
}
