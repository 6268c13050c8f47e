using AutoMapper;
using Nop.Core;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Common;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Directory;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Shipping;
using Nop.Core.Domain.Stores;
using Nop.Core.Infrastructure;
using Nop.Core.Infrastructure.Mapper;
using Nop.Plugin.TeldeRio.Extensions;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Catalog;
using Nop.Services.Directory;
using Nop.Services.Media;
using Nop.Services.Customers;
using Nop.Core.Domain.Media;
using Nop.Services.Common;
using Nop.Services.Orders;
using Nop.Services.Shipping;
using Nop.Core.Domain.Payments;
using Nop.Plugin.TeldeRio.Core.Services;

namespace Nop.Plugin.TeldeRio.Infrastructure.Mapper;

/// <summary>
/// Represents AutoMapper configuration for plugin models
/// </summary>
public class MapperConfiguration : AutoMapper.Profile, IOrderedMapperProfile
{
    /// <summary>
    /// Ctor
    /// </summary>
    public MapperConfiguration()
    {
        // The profile is built through a parameterless constructor, so resolvers take services
        // from EngineContext at map time; resolvers are synchronous, so async calls block on
        // .Result.
        CreateMap<Category, CategoryViewModel>()
            .ForMember(m => m.ParentId, s => s.MapFrom(s => s.ParentCategoryId))
            .ForMember(m => m.Children, s => s.MapFrom
                ((src, dest, member, context) =>
                {
                    var categoryService = EngineContext.Current.Resolve<ICategoryService>();
                    var childIds = categoryService.GetChildCategoryIdsAsync(src.Id).Result;
                    // Each child goes through this same map, so Children nests down the whole tree
                    // with one category lookup per node.
                    return childIds.SelectAwait(async id =>
                    {
                        var cat = await categoryService.GetCategoryByIdAsync(id);
                        return context.Mapper.Map<CategoryViewModel>(cat);
                    }).ToListAsync().Result;
                }));

        // UserId carries the customer's entity Id.
        CreateMap<Customer, CustomerViewModel>()
            .ForMember(m => m.UserId, s => s.MapFrom(s => s.Id))
            .ForMember(m => m.CountryId, m =>
                m.MapFrom((src, dest, member, context) =>
                {
                    // CountryId gets the country's two-letter ISO code rather than an id, and is
                    // null when no country matches.
                    var id = src.CountryId;
                    var countryService = EngineContext.Current.Resolve<ICountryService>();
                    var country = countryService.GetCountryByIdAsync(id).Result;
                    return country?.TwoLetterIsoCode;
                })
            );

        CreateMap<Currency, CurrencyViewModel>()
            .ForMember(m => m.Code, s => s.MapFrom(s => s.CurrencyCode))
            .ForMember(m => m.isLimitedToStores, s => s.MapFrom(s => s.LimitedToStores))
            .ForMember(m => m.isPublished, s => s.MapFrom(s => s.Published))
            .ForMember(m => m.IsPrimary, m => m.MapFrom((src, dest, member, context) =>
            {
                // IsPrimary is true only for the currency set as the primary store currency.
                var currencySettings = EngineContext.Current.Resolve<CurrencySettings>();
                var primaryCurrency = EngineContext.Current.Resolve<ICurrencyService>().GetCurrencyByIdAsync(currencySettings.PrimaryStoreCurrencyId).Result;
                return src.Id == primaryCurrency.Id;
            }));

        // Maps these helpers use by type are looked up through context.Mapper when mapping runs,
        // so their order in this constructor does not matter.
        CreateOrderMap();
        CreateOrderItemMap();

        // ShipmentItems assigns the list and returns the same value, which AutoMapper then writes
        // to that member again.
        CreateMap<Shipment, ShipmentViewModel>()
            .ForMember(m => m.TotalWeightUnit,
                m => m.MapFrom((source, destination, member, context) =>
                {
                    // The unit is the base weight's system keyword upper-cased, e.g. kg becomes
                    // KG; it is null when no base weight is found.
                    var measureService = EngineContext.Current.Resolve<IMeasureService>();
                    var measureSettings = EngineContext.Current.Resolve<MeasureSettings>();
                    var baseWeight = measureService.GetMeasureWeightByIdAsync(measureSettings.BaseWeightId).Result;
                    return baseWeight?.SystemKeyword?.ToUpper();
                }))
            .ForMember(m => m.ShipmentItems, s => s.MapFrom(
                (source, destination, member, context) =>
                    destination.ShipmentItems = EngineContext.Current.Resolve<IShipmentService>().GetShipmentItemsByShipmentIdAsync(source.Id).Result
                        .Select(si => context.Mapper.Map<ShipmentItemViewModel>(si)).ToList()));

        CreateMap<ShipmentItem, ShipmentItemViewModel>()
            ;

        CreateProductMap();

        // Name joins first and last name with a space: A and B give "A B", and a null last name
        // leaves "A " with a trailing space.
        CreateMap<Address, ShippingAddressViewModel>()
            .ForMember(m => m.Name, s => s.MapFrom(src => $"{src.FirstName} {src.LastName}"))
            .ForMember(m => m.PostalCode, s => s.MapFrom(s => s.ZipPostalCode))
            .ForMember(m => m.StateOrProvince, s => s.MapFrom(s => s.County))
            .ForMember(m => m.CityName, s => s.MapFrom(s => s.City))
            .ForMember(m => m.Street1, s => s.MapFrom(s => s.Address1))
            .ForMember(m => m.Street2, s => s.MapFrom(s => s.Address2))
            .AfterMap((source, destination, context) =>
            {
                // Country fields stay unset when the address has no country.
                if (source.CountryId.HasValue)
                {
                    var countryService = EngineContext.Current.Resolve<ICountryService>();
                    var country = countryService.GetCountryByIdAsync((int)source.CountryId).Result;
                    destination.CountryISOIdNumeric = country.NumericIsoCode;
                    destination.CountryISOIdAlphabetic = country.TwoLetterIsoCode;
                    destination.CountryName = country.Name;
                }

                // Runs after the member maps, so a set StateProvinceId replaces the County value;
                // a state id with no match leaves null.
                if (source.StateProvinceId.HasValue)
                    destination.StateOrProvince = EngineContext.Current.Resolve<IStateProvinceService>().GetStateProvinceByIdAsync((int)source.StateProvinceId).Result?.Name;
            });

        CreateMap<DeliveryDate, DeliveryDateViewModel>();

        CreateMap<ProductSpecificationAttribute, ProductSpecificationAttributeModel>();

        CreateMap<SpecificationAttribute, SpecificationAttributeViewModel>()
            .ForMember(m => m.SpecificationAttributeOptions, s => s.MapFrom(
                (source, destination, member, context) =>
                {
                    // Options are loaded and mapped per attribute, one service call for each
                    // attribute mapped.
                    return EngineContext.Current.Resolve<ISpecificationAttributeService>().GetSpecificationAttributeOptionsBySpecificationAttributeAsync(source.Id).Result
                                            .Select(sao => context.Mapper.Map<SpecificationAttributeOption, SpecificationAttributeOptionViewModel>(sao)).ToList();
                }));

        CreateMap<SpecificationAttributeOption, SpecificationAttributeOptionViewModel>();

        CreateMap<Store, StoreViewModel>();
    }

    /// <summary>
    /// Order of this mapper implementation
    /// </summary>
    public int Order => 10;

    private void CreateOrderMap()
    {
        // ExtendedId is the order GUID as a string, while Url, notes, items and shipments key on
        // the integer Id.
        CreateMap<Order, OrderExtendedViewModel>()
            .ForMember(dst => dst.ExtendedId,
                o => o.MapFrom(s => s.OrderGuid.ToString()))
            .ForMember(dst => dst.Created,
                o => o.MapFrom(s => s.CreatedOnUtc))
            .ForMember(dst => dst.Paid,
                o => o.MapFrom(s => s.PaidDateUtc))
            .ForMember(dst => dst.TransactionId,
                o => o.MapFrom(s => s.AuthorizationTransactionId))
            .ForMember(dst => dst.Amount,
                o => o.MapFrom(s => s.OrderTotal))
            .ForMember(dst => dst.Url,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    // No slash is inserted, so the store host must end with one; order 42 gives
                    // the host followed by Admin/Order/Edit/42.
                    var webHelper = EngineContext.Current.Resolve<IWebHelper>();
                    var storeLocation = webHelper.GetStoreHost(webHelper.IsCurrentConnectionSecured());
                    return $"{storeLocation}Admin/Order/Edit/{src.Id}";
                }))
            .ForMember(dst => dst.CurrencyId,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    // Both currency fields carry the primary store currency code, and Amount and
                    // ShippingCost are reported against it.
                    var currencyService = EngineContext.Current.Resolve<ICurrencyService>();
                    var currencySettings = EngineContext.Current.Resolve<CurrencySettings>();
                    var storeCurrency = currencyService.GetCurrencyByIdAsync(currencySettings.PrimaryStoreCurrencyId).Result;
                    return storeCurrency?.CurrencyCode;
                }))
            .ForMember(dst => dst.ShippingCost,
                o => o.MapFrom(s => s.OrderShippingInclTax))
            .ForMember(dst => dst.ShippingCurrencyId,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    var currencyService = EngineContext.Current.Resolve<ICurrencyService>();
                    var currencySettings = EngineContext.Current.Resolve<CurrencySettings>();
                    var storeCurrency = currencyService.GetCurrencyByIdAsync(currencySettings.PrimaryStoreCurrencyId).Result;
                    return storeCurrency?.CurrencyCode;
                }))
            .ForMember(dst => dst.Cancelled,
                o => o.MapFrom((source, destination, member, context) =>
                {
                    // Only cancelled orders get a date: the creation time of the first note
                    // containing "cancelled" in any letter case, or null when none does.
                    if (source.OrderStatus == OrderStatus.Cancelled)
                    {
                        var orderService = EngineContext.Current.Resolve<IOrderService>();
                        var orderNotes = orderService.GetOrderNotesByOrderIdAsync(source.Id).Result;
                        if (orderNotes.Any())
                        {
                            var cancelledNote = orderNotes
                                .FirstOrDefault(n => n.Note.ToLower().Contains("cancelled"));
                            return cancelledNote?.CreatedOnUtc;
                            
                        }
                    }
                    return null;
                }))
            .ForMember(dst => dst.OrderNotes,
                o => o.MapFrom((source, destination, member, context) =>
                {
                    var orderService = EngineContext.Current.Resolve<IOrderService>();
                    // The true argument narrows which notes come back; Last() takes the final one
                    // of that list, and an empty list gives null.
                    var orderNotes = orderService.GetOrderNotesByOrderIdAsync(source.Id, true).Result;
                    if (orderNotes.Any())
                        return orderNotes.Last().Note;
                    else
                        return null;
                }))
            .ForMember(dst => dst.Customer,
                o => o.MapFrom((source, destination, member, context) =>
                {
                    var customerService = EngineContext.Current.Resolve<ICustomerService>();
                    var customer = customerService.GetCustomerByIdAsync(source.CustomerId).Result;
                    if (customer == null)
                        return null;
                    return context.Mapper.Map<CustomerViewModel>(customer);
                }))
            .ForMember(dst => dst.ShippingAddress,
                o => o.MapFrom((source, destination, member, context) =>
                {
                    // Orders without a shipping address map it to null.
                    if (source.ShippingAddressId == null)
                        return null;
                    var addressService = EngineContext.Current.Resolve<IAddressService>();
                    var address = addressService.GetAddressByIdAsync((int)source.ShippingAddressId).Result;
                    return context.Mapper.Map<ShippingAddressViewModel>(address);
                }))
            .ForMember(dst => dst.Items,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    return EngineContext.Current.Resolve<IOrderService>().GetOrderItemsAsync(src.Id).Result
                    .Select(orderItem => context.Mapper.Map<OrderItemViewModel>(orderItem))
                    .ToList();
                }))
            .ForMember(dst => dst.Shipments,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    return EngineContext.Current.Resolve<IShipmentService>().GetShipmentsByOrderIdAsync(src.Id).Result
                    .Select(shipment => context.Mapper.Map<ShipmentViewModel>(shipment))
                    .ToList();
                }))
            .AfterMap((source, destination, context) =>
            {
                // Only the first shipment returned feeds the flat tracking, notes and shipped
                // fields; with no shipments they keep their defaults.
                var shipmentService = EngineContext.Current.Resolve<IShipmentService>();
                var shipments = shipmentService.GetShipmentsByOrderIdAsync(source.Id).Result;
                if (shipments.Any())
                {
                    var shipment = shipments.First();
                    destination.TrackingNumber = shipment.TrackingNumber;
                    destination.ShippingNotes = shipment.AdminComment;
                    destination.Shipped = shipment.ShippedDateUtc;
                }
            })
            ;
    }

    private void CreateOrderItemMap()
    {
        // Amount is the line total and Price the unit price, both tax included: 3 units at 10.00
        // give Price 10.00 and Amount 30.00 when nothing else changes the line.
        CreateMap<OrderItem, OrderItemViewModel>()
            .ForMember(dst => dst.Amount,
                o => o.MapFrom(s => s.PriceInclTax))
            .ForMember(dst => dst.Price,
                o => o.MapFrom(s => s.UnitPriceInclTax))
            .ForMember(dst => dst.AmountCurrencyId,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    var currencyService = EngineContext.Current.Resolve<ICurrencyService>();
                    var currencySettings = EngineContext.Current.Resolve<CurrencySettings>();
                    var storeCurrency = currencyService.GetCurrencyByIdAsync(currencySettings.PrimaryStoreCurrencyId).Result;
                    return storeCurrency?.CurrencyCode;
                }))
            .ForMember(dst => dst.PriceCurrencyId,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    var currencyService = EngineContext.Current.Resolve<ICurrencyService>();
                    var currencySettings = EngineContext.Current.Resolve<CurrencySettings>();
                    var storeCurrency = currencyService.GetCurrencyByIdAsync(currencySettings.PrimaryStoreCurrencyId).Result;
                    return storeCurrency?.CurrencyCode;
                }))
            .ForMember(dst => dst.Axes,
                o => o.MapFrom((src, dest, member, context) =>
                {
                    // Axes come from the item's stored attribute XML, not from the product's
                    // current attributes.
                    var productAttributeAxesParser = EngineContext.Current.Resolve<IProductAttributeAxesParser>();
                    return productAttributeAxesParser.ParseAxesAsync(src.AttributesXml).Result;
                }))
            .ForMember(dst => dst.ShippingMethod,
            m => m.MapFrom((src, dest, member, context) =>
            {
                //first try resolve OrderShippingMethodsService
                var orderShippingMethodsService =
                    EngineContext.Current.TryResolve<IOrderShippingMethodsService>();

                // TryResolve gives null when the service is not registered; any non-null name,
                // even an empty one, wins over the order's shipping method.
                var resultName = orderShippingMethodsService?.GetShippingMethodAsync(src).Result;

                if (resultName != null)
                    return resultName;

                //fallback
                var orderService = EngineContext.Current.Resolve<IOrderService>();
                var order = orderService.GetOrderByOrderItemAsync(src.Id).Result;
                return order.ShippingMethod;
            }))
            .AfterMap((source, destination, context) =>
            {
                // Name and SKU are read from the product as it is now, not as it was when ordered.
                var productService = EngineContext.Current.Resolve<IProductService>();
                var product = productService.GetProductByIdAsync(source.ProductId).Result;
                destination.Name = product.Name;
                destination.SKU = product.Sku;
            })
            ;
    }

    private void CreateProductMap()
    {
        // AvailableForPreOrder is sent as 1 or 0, and Quantity is the product-level StockQuantity,
        // not a sum over combinations.
        CreateMap<Product, ProductViewModel>()
            .ForMember(m => m.CategoryIds, a =>
                a.MapFrom((src, dest, _, context) =>
                {
                    var categoryService = EngineContext.Current.Resolve<ICategoryService>();
                    var categories = categoryService.GetProductCategoriesByProductIdAsync(src.Id).Result;
                    return categories.Select(c => c.CategoryId);
                })
            ).ForMember(m => m.SKU, s => s.MapFrom(s => s.Sku))
            .ForMember(m => m.GTIN, s => s.MapFrom(s => s.Gtin))
            .ForMember(m => m.PriceRRP, s => s.MapFrom(s => s.OldPrice))
            .ForMember(m => m.Expiring, s => s.MapFrom(s => s.AvailableEndDateTimeUtc))
            .ForMember(m => m.Description, s => s.MapFrom(s => s.FullDescription))
            .ForMember(m => m.Quantity, s => s.MapFrom(s => s.StockQuantity))
            .ForMember(m => m.CurrencyId, a => a.MapFrom((src, dest, member, context) =>
            {
                var currencySettings = EngineContext.Current.Resolve<CurrencySettings>();
                var currencyService = EngineContext.Current.Resolve<ICurrencyService>();
                return currencyService.GetCurrencyByIdAsync(id: currencySettings.PrimaryStoreCurrencyId).Result?.CurrencyCode;
            }))
            .ForMember(m => m.Pictures, a =>
            {
                a.MapFrom((src, dest, member, context) =>
                {
                    var pictureService = EngineContext.Current.Resolve<IPictureService>();
                    // Pictures keep the order in which GetPicturesByProductIdAsync returns them.
                    var pictures = pictureService.GetPicturesByProductIdAsync(src.Id).Result;
                    return pictures.SelectAwait(async pp => new PictureViewModel
                    {
                        Id = pp.Id,
                        Url = await pictureService.GetPictureUrlAsync(pp.Id)
                    }).ToListAsync().Result;
                });
            })
            .ForMember(m => m.ShippingOptions,
                m => m.MapFrom((src, dest, member, context) =>
                {
                    // ShippingMethods stays null, not empty, when no
                    // IProductShippingMethodsService is registered or it returns no names.
                    var shippingOptions = new ShippingOptionsModel
                    {
                        ShippingMethods = null,
                        IsShippingEnabled = src.IsShipEnabled,
                        IsFreeShipping = src.IsFreeShipping,
                        IsShippedSeparately = src.ShipSeparately,
                        AdditionalShippingCharge = src.AdditionalShippingCharge,
                        DeliveryDateId = src.DeliveryDateId,
                        Length = src.Length,
                        Width = src.Width,
                        Height = src.Height,
                        Weight = src.Weight
                    };
                    //first try resolve ProductShippingMethodsService
                    var productShippingMethodsService =
                        EngineContext.Current.TryResolve<IProductShippingMethodsService>();

                    var resultNames = productShippingMethodsService?.GetShippingNamesAsync(src?.Id).Result;

                    if (resultNames?.Count > 0)
                    {
                        shippingOptions.ShippingMethods = resultNames.Select(x => new ProductShippingMethodViewModel
                        {
                            Name = x
                        }).ToList();
                    }

                    return shippingOptions;
                })
             )
            .ForMember(m => m.AvailableForPreOrder, s => s.MapFrom(s => s.AvailableForPreOrder ? 1 : 0))
            .ForMember(m => m.PreOrderAvailabilityStart, s => s.MapFrom(s => s.PreOrderAvailabilityStartDateTimeUtc))
            .ForMember(m => m.Url, m => m.MapFrom((src, dest, member, context) =>
            {
                var webHelper = EngineContext.Current.Resolve<IWebHelper>();
                var storeLocation = webHelper.GetStoreHost(webHelper.IsCurrentConnectionSecured());
                // Same host rule as the order Url: product 7 gives the host followed by
                // Admin/Product/Edit/7.
                return $"{storeLocation}Admin/Product/Edit/{src.Id}";
            }))
            .ForMember(m => m.SpecificationAttributes, a => a.MapFrom((src, dest, member, context) =>
            {
                var specificationAttributeService = EngineContext.Current.Resolve<ISpecificationAttributeService>();
                var productSpecificationAttributes = specificationAttributeService
                    .GetProductSpecificationAttributesAsync(src.Id).Result;

                // Groups the product's attribute mappings by specification attribute id: two
                // options of attribute 5 and one of 7 give {5: [a, b], 7: [c]}. Mappings whose
                // option is not found are dropped.
                return productSpecificationAttributes.AggregateAwaitAsync(
                        new Dictionary<int, List<ProductSpecificationAttributeModel>>(),
                        async (acc, psa) =>
                        {
                            var specificationAttributeOption =
                                await specificationAttributeService.GetSpecificationAttributeOptionByIdAsync(psa
                                    .SpecificationAttributeOptionId);
                            var saId = specificationAttributeOption?.SpecificationAttributeId;
                            if (saId == null)
                                return acc;
                            var result = context.Mapper.Map<ProductSpecificationAttribute,
                                ProductSpecificationAttributeModel>(psa);
                            if (acc.ContainsKey((int)saId))
                            {
                                acc[(int)saId].Add(result);
                            }
                            else
                            {
                                acc.Add((int)saId, new List<ProductSpecificationAttributeModel>
                                {
                                    result
                                });
                            }

                            return acc;
                        })
                    .Result;
            }))
            .ForMember(m => m.Variations, a => a.MapFrom((src, dest, member, context) =>
            {
                var productAttributeService = EngineContext.Current.Resolve<IProductAttributeService>();
                var productAttributeAxesParser = EngineContext.Current.Resolve<IProductAttributeAxesParser>();
                var pictureService = EngineContext.Current.Resolve<IPictureService>();

                var combinations = productAttributeService.GetAllProductAttributeCombinationsAsync(src.Id).Result;

                // One variation per attribute combination, in the order returned; only the
                // combination's first picture is used.
                return combinations.SelectAwait(async pac =>
                {
                    var pictures = await productAttributeService
                        .GetProductAttributeCombinationPicturesAsync(pac.Id);

                    var picture = pictures.FirstOrDefault();
                    var variation = new ProductVariationViewModel
                    {
                        Id = pac.Id,
                        AttributesXml = pac.AttributesXml,
                        Quantity = pac.StockQuantity,
                        AllowOutOfStockOrders = pac.AllowOutOfStockOrders,
                        SKU = pac.Sku,
                        Price = pac.OverriddenPrice,
                        Picture = picture == null
                            ? null
                            : new PictureViewModel
                            {
                                Id = picture.PictureId,
                                Url = await pictureService.GetPictureUrlAsync(picture.PictureId)
                            },
                        Axes = await productAttributeAxesParser.ParseAxesAsync(pac.AttributesXml),
                        GTIN = pac.Gtin
                    };
                    return variation;
                }).ToListAsync().Result;
            }))
            .ForMember(m => m.VariationAxes, a => a.MapFrom((src, dest, member, context) =>
            {
                // Reads dest.Variations, so it yields null unless Variations has already been
                // mapped and is non-empty.
                if (dest.Variations?.Any() != true)
                    return null;
                var productAttributeAxesService =
                    EngineContext.Current.Resolve<IProductAttributeAxesService>();
                return productAttributeAxesService.GetVariationAxesAsync(src.Id).Result;
            }))
            ;
    }
}
