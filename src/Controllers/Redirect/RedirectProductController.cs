using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Domain.Catalog;
using Nop.Services.Catalog;
using Nop.Services.Seo;
using Nop.Web.Controllers;
using Nop.Web.Framework;
using Nop.Web.Framework.Mvc.Routing;

namespace Nop.Plugin.TeldeRio.Controllers.Redirect
{
    [Route("telderio/redirect/product")]
    public class RedirectProductController : BasePublicController
    {
        [HttpGet("[action]/{id}")]
        public async Task<IActionResult> Edit(
            [FromRoute] int id,
            [FromServices] IProductService productService)
        {
            var product = await productService.GetProductByIdAsync(id);
            // Unknown ids get the 404 page instead of a redirect to a missing product.
            if (product == null)
            {
                return InvokeHttp404();
            }

            // The admin area selects the admin Product controller, not a public one, so the same
            // id opens the back-office edit page.
            return RedirectToAction("Edit", "Product", new { id, area = AreaNames.ADMIN });
        }

        [HttpGet("[action]/{id}")]
        public async Task<IActionResult> View(
            [FromRoute] int id,
            [FromServices] IProductService productService,
            [FromServices] IUrlRecordService urlRecordService,
            [FromServices] INopUrlHelper nopUrlHelper,
            [FromServices] IWebHelper webHelper)
        {
            var product = await productService.GetProductByIdAsync(id);
            if (product == null)
            {
                return InvokeHttp404();
            }

            var seName = await urlRecordService.GetSeNameAsync(product);
            // The public URL comes from the product's SE name and uses the current request's
            // protocol.
            var url = await nopUrlHelper.RouteGenericUrlAsync<Product>(new { SeName = seName }, webHelper.GetCurrentRequestProtocol());

            return Redirect(url);
        }
    }
}
