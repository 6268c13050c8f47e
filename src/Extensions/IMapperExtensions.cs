using AutoMapper;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Directory;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Shipping;
using Nop.Core.Domain.Stores;
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Extensions;

/// <summary>
/// Thin typed wrappers over IMapper.Map; each needs a matching CreateMap in a loaded profile, or
/// AutoMapper throws when it is called.
/// </summary>
public static class IMapperExtensions
{
    public static ProductViewModel MapProduct(this IMapper mapper, Product product)
    {
        return mapper.Map<Product, ProductViewModel>(product);
    }

    public static CategoryViewModel MapCategory(this IMapper mapper, Category category)
    {
        return mapper.Map<Category, CategoryViewModel>(category);
    }

    public static StoreViewModel MapStore(this IMapper mapper, Store store)
    {
        return mapper.Map<Store, StoreViewModel>(store);
    }

    public static CurrencyViewModel MapCurrency(this IMapper mapper, Currency currency)
    {
        return mapper.Map<Currency, CurrencyViewModel>(currency);
    }

    public static SpecificationAttributeViewModel MapSpecificationAttribute(this IMapper mapper, SpecificationAttribute specificationAttribute)
    {
        return mapper.Map<SpecificationAttribute, SpecificationAttributeViewModel>(specificationAttribute);
    }

    public static DeliveryDateViewModel MapDeliveryDate(this IMapper mapper, DeliveryDate deliveryDate)
    {
        return mapper.Map<DeliveryDate, DeliveryDateViewModel>(deliveryDate);
    }

    /// <summary>
    /// The order map loads notes, items, shipments and the customer, so one call here makes many
    /// service calls.
    /// </summary>
    public static OrderExtendedViewModel MapOrder(this IMapper mapper, Order order)
    {
        return mapper.Map<Order, OrderExtendedViewModel>(order);
    }
}
