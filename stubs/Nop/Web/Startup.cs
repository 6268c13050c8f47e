// Stand-in for nopCommerce 4.70 (Nop.Web.Framework.Infrastructure): registers the store's services.
using Microsoft.Extensions.DependencyInjection;
using Nop.Core;
using Nop.Core.Caching;
using Nop.Core.Configuration;
using Nop.Core.Events;
using Nop.Core.Infrastructure;
using Nop.Data;
using Nop.Services.Catalog;
using Nop.Services.Common;
using Nop.Services.Configuration;
using Nop.Services.Customers;
using Nop.Services.Directory;
using Nop.Services.Logging;
using Nop.Services.Media;
using Nop.Services.Messages;
using Nop.Services.Orders;
using Nop.Services.Security;
using Nop.Services.Seo;
using Nop.Services.Shipping;
using Nop.Services.Shipping.Date;
using Nop.Services.Stores;
using Nop.Web.Framework.Mvc.Routing;

namespace Nop.Web.Framework.Infrastructure.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Settings classes here always load the shared store-0 values, unlike nopCommerce, which loads
    /// them for the current store.
    /// </summary>
    public static IServiceCollection AddNopServices(this IServiceCollection services)
    {
        services.AddHttpContextAccessor();
        services.AddScoped(typeof(IRepository<>), typeof(EntityRepository<>));
        services.AddSingleton<IStaticCacheManager, MemoryCacheManager>();
        services.AddScoped<IWebHelper, WebHelper>();
        services.AddScoped<INopUrlHelper, NopUrlHelper>();
        services.AddScoped<IEventPublisher, EventPublisher>();
        services.AddScoped<ILogger, DefaultLogger>();
        services.AddScoped<ISettingService, SettingService>();
        services.AddScoped<IPermissionService, PermissionService>();
        services.AddScoped<IGenericAttributeService, GenericAttributeService>();
        services.AddScoped<IStoreService, StoreService>();
        services.AddScoped<ICurrencyService, CurrencyService>();
        services.AddScoped<IMeasureService, MeasureService>();
        services.AddScoped<ICountryService, CountryService>();
        services.AddScoped<IStateProvinceService, StateProvinceService>();
        services.AddScoped<IAddressService, AddressService>();
        services.AddScoped<ICustomerService, CustomerService>();
        services.AddScoped<ICategoryService, CategoryService>();
        services.AddScoped<IProductService, ProductService>();
        services.AddScoped<IProductAttributeService, ProductAttributeService>();
        services.AddScoped<ISpecificationAttributeService, SpecificationAttributeService>();
        services.AddScoped<IManufacturerService, ManufacturerService>();
        services.AddScoped<IBackInStockSubscriptionService, BackInStockSubscriptionService>();
        services.AddScoped<IPictureService, PictureService>();
        services.AddScoped<IUrlRecordService, UrlRecordService>();
        services.AddScoped<IOrderService, OrderService>();
        services.AddScoped<IOrderProcessingService, OrderProcessingService>();
        services.AddScoped<IShipmentService, ShipmentService>();
        services.AddScoped<IShippingService, ShippingService>();
        services.AddScoped<IDateRangeService, DateRangeService>();
        services.AddScoped<IWorkflowMessageService, WorkflowMessageService>();

        // settings classes resolve from the Setting rows, as nopCommerce registers them
        foreach (var settingsType in TypeFinder.FindClassesOfType<ISettings>())
            services.AddScoped(settingsType, provider => provider.GetRequiredService<ISettingService>().LoadSettingAsync(settingsType).Result);

        return services;
    }
}
