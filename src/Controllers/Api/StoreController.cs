using Microsoft.AspNetCore.Mvc;
using Nop.Core.Domain.Directory;
using Nop.Plugin.TeldeRio.Attributes;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Directory;
using Nop.Services.Stores;
using Nop.Web.Framework.Controllers;

namespace Nop.Plugin.TeldeRio.Controllers.Api;

[TeldeRioAuthentication]
[Route("telderio/[controller]")]
public class StoreController : BasePluginController
{
    [HttpGet("[action]")]
    public async Task<IActionResult> Get(
        [FromServices] CurrencySettings currencySettings,
        [FromServices] ICurrencyService currencyService,
        [FromServices] IStoreService storeService,
        [FromServices] IMappingService mappingService)
    {
        // Returns every store together with the primary store currency in one payload.
        var stores = await storeService.GetAllStoresAsync();

        // A single currency taken from settings applies to all listed stores.
        var primaryStoreCurrency = await currencyService.GetCurrencyByIdAsync(currencySettings.PrimaryStoreCurrencyId);

        var viewModel = new StoresViewModel
        {
            PrimaryStoreCurrency = mappingService.MapCurrency(primaryStoreCurrency),
            Stores = stores.Select(mappingService.MapStore).ToList()
        };


        // Stores were materialized with ToList, so mapping finishes before serialization.
        return Ok(viewModel);
    }
}
