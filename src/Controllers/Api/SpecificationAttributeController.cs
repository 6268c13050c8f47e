using Microsoft.AspNetCore.Mvc;
using Nop.Plugin.TeldeRio.Attributes;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Catalog;
using Nop.Web.Framework.Controllers;

namespace Nop.Plugin.TeldeRio.Controllers.Api;

[TeldeRioAuthentication]
[Route("telderio/[controller]")]
public class SpecificationAttributeController : BasePluginController
{
    [HttpGet("[action]")]
    public async Task<IActionResult> Get(
        [FromServices] ISpecificationAttributeService specificationAttributeService,
        [FromServices] IMappingService mappingService,
        [FromServices] IProductStockService productStockService = null)
    {
        // pageSize int.MaxValue fetches every attribute in a single page.
        var nopSpecificationAttributes = await specificationAttributeService.GetSpecificationAttributesAsync(pageIndex: 0, pageSize: int.MaxValue);

        if (nopSpecificationAttributes.Any())
        {
            // The stock service parameter defaults to null, so filtering only happens when one is
            // supplied.
            if (productStockService is not null)
            {
                var attributeId = await productStockService.GetStockStatusAttributeIdAsync();

                // Drops the attribute used for stock status so it is not offered as an ordinary
                // specification.
                nopSpecificationAttributes = nopSpecificationAttributes.Where(sa => sa.Id != attributeId).ToList();
            }

            var attributes = nopSpecificationAttributes.Select(mappingService.MapSpecificationAttribute);

            return Ok(attributes);
        }

        // With no attributes at all, callers still get an empty JSON array.
        return Json(new List<SpecificationAttributeViewModel>());
    }
}
