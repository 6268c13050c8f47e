using AutoMapper;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Directory;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Shipping;
using Nop.Core.Domain.Stores;
using Nop.Core.Infrastructure.Mapper;
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Thin wrapper over the shared static AutoMapper instance. Each type pair needs a map registered
/// there, or Map throws at runtime.
/// </summary>
public class MappingService : IMappingService
{
    public CategoryViewModel MapCategory(Category category)
    {
        // Returns a new view model and leaves the entity unchanged.
        return AutoMapperConfiguration.Mapper.Map<Category, CategoryViewModel>(category);
    }

    public CurrencyViewModel MapCurrency(Currency currency)
    {
        return AutoMapperConfiguration.Mapper.Map<Currency, CurrencyViewModel>(currency);
    }

    public DeliveryDateViewModel MapDeliveryDate(DeliveryDate deliveryDate)
    {
        return AutoMapperConfiguration.Mapper.Map<DeliveryDate, DeliveryDateViewModel>(deliveryDate);
    }

    public OrderExtendedViewModel MapOrder(Order order)
    {
        return AutoMapperConfiguration.Mapper.Map<Order, OrderExtendedViewModel>(order);
    }

    public ProductViewModel MapProduct(Product product)
    {
        return AutoMapperConfiguration.Mapper.Map<Product, ProductViewModel>(product);
    }

    public SpecificationAttributeViewModel MapSpecificationAttribute(SpecificationAttribute specificationAttribute)
    {
        return AutoMapperConfiguration.Mapper.Map<SpecificationAttribute, SpecificationAttributeViewModel>(specificationAttribute);
    }

    public StoreViewModel MapStore(Store store)
    {
        return AutoMapperConfiguration.Mapper.Map<Store, StoreViewModel>(store);
    }
}
