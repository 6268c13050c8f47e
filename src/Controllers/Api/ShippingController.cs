using Microsoft.AspNetCore.Mvc;
using Nop.Core.Domain.Directory;
using Nop.Core.Domain.Shipping;
using Nop.Plugin.TeldeRio.Attributes;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Directory;
using Nop.Services.Shipping.Date;
using Nop.Web.Framework.Controllers;

namespace Nop.Plugin.TeldeRio.Controllers.Api;

/// <summary>
/// All routes sit under telderio/ and need the shared token filter.
/// </summary>
[TeldeRioAuthentication]
[Route("telderio/[controller]")]
public class ShippingController : BasePluginController
{
    [HttpGet("[action]")]
    public async Task<IActionResult> Info(
        [FromServices] IDateRangeService dateRangeService,
        [FromServices] IMeasureService measureService,
        [FromServices] MeasureSettings measureSettings,
        [FromServices] ICurrencyService currencyService,
        [FromServices] CurrencySettings currencySettings,
        [FromServices] IMappingService mappingService)
    {
        // Every delivery date is returned, not a filtered subset.
        var deliveryDates = await dateRangeService.GetAllDeliveryDatesAsync();
        var measureDimension = await measureService.GetMeasureDimensionByIdAsync(measureSettings.BaseDimensionId);
        var measureWeight = await measureService.GetMeasureWeightByIdAsync(measureSettings.BaseWeightId);

        // A base dimension or weight id that finds no record yields a null entry rather than an
        // error.
        var measurements = new MeasureSettingsViewModel
        {
            Dimensions = measureDimension is null ? null : new MeasureDimensionViewModel
            {
                Name = measureDimension.Name
            },
            Weight = measureWeight is null ? null : new MeasureWeightViewModel
            {
                Name = measureWeight.Name
            }
        };

        // The currency comes from the primary store setting, not from the requesting store.
        var primaryStoreCurrency = await currencyService.GetCurrencyByIdAsync(currencySettings.PrimaryStoreCurrencyId);

        return Ok(new ShippingInfoViewModel
        {
            Measurements = measurements,
            Currency = mappingService.MapCurrency(primaryStoreCurrency),
            DeliveryDates = deliveryDates.Select(mappingService.MapDeliveryDate)
        });
    }

    /// <summary>
    /// Lists shipping methods from the optional product shipping methods service.
    /// </summary>
    [HttpGet("[action]")]
    public async Task<IActionResult> ShippingMethods([FromServices] IProductShippingMethodsService productShippingMethodsService)
    {
        // Falls back to an empty list when no service instance is supplied, so callers always get
        // a JSON array.
        var shippingMethods = productShippingMethodsService is not null
            ? await productShippingMethodsService.GetShippingMethodsAsync()
            : new List<ShippingMethodViewModel>();

        return Ok(shippingMethods);
    }
}
