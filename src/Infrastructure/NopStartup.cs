using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Infrastructure;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Services;

namespace Nop.Plugin.TeldeRio.Infrastructure;

public class NopStartup : INopStartup
{
    #region Methods

    public void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        // Scoped services live for one request scope, so services resolved in the same request
        // share these instances.
        services.AddScoped<IPictureSourceService, PictureSourceService>();
        services.AddScoped<IShipmentTrackerService, ShipmentTrackerService>();
        services.AddScoped<IProductShippingMethodsService, ProductShippingMethodsService>();

        services.AddScoped<IOrderQueryProvider, OrderQueryProvider>();
        services.AddScoped<IProductAttributeAxesParser, ProductAttributeAxesParser>();
        services.AddScoped<IProductAttributeAxesFormatter, ProductAttributeAxesFormatter>();
        services.AddScoped<IProductAttributeAxesService, ProductAttributeAxesService>();
        services.AddScoped<IProductSpecificationAttributesService, ProductSpecificationAttributesService>();
        services.AddScoped<IProductVariationsService, ProductVariationsService>();
        services.AddScoped<IProductManufacturersService, ProductManufacturersService>();
        services.AddScoped<IProductCategoriesService, ProductCategoriesService>();
        services.AddScoped<IProductPicturesService, ProductPicturesService>();
        services.AddScoped<IMappingService, MappingService>();
        // Registers a typed client: PictureDownloadService receives an HttpClient from the factory
        // and is resolved as a transient.
        services.AddHttpClient<IPictureDownloadService, PictureDownloadService>();
    }

    /// <summary>
    /// Adds nothing to the request pipeline.
    /// </summary>
    public void Configure(IApplicationBuilder application)
    { }

    /// <summary>
    /// Startups run in ascending Order. Changing this shifts these registrations relative to other
    /// startups, and the last registration of an interface is the one resolved.
    /// </summary>
    public int Order => 10;

    #endregion
}
