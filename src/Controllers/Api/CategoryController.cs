using Microsoft.AspNetCore.Mvc;
using Nop.Plugin.TeldeRio.Attributes;
using Nop.Plugin.TeldeRio.Extensions;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Catalog;
using Nop.Web.Framework.Controllers;

namespace Nop.Plugin.TeldeRio.Controllers.Api;

/// <summary>
/// Every action here needs TeldeRioAuthentication; the [controller] token makes this route
/// telderio/category/All.
/// </summary>
[TeldeRioAuthentication]
[Route("telderio/[controller]")]
public class CategoryController : BasePluginController
{
    [HttpGet("[action]")]
    public async Task<IActionResult> All(
        [FromServices] ICategoryService categoryService,
        [FromServices] IMappingService mappingService)
    {
        // Builds the category tree from id 0, mapping each category through MapCategory.
        var categories = await categoryService.GetTreeAsync(0, mappingService.MapCategory)
            .ToListAsync();

        return Ok(categories);
    }
}
