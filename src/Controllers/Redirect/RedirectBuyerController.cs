using Microsoft.AspNetCore.Mvc;
using Nop.Services.Customers;
using Nop.Web.Controllers;
using Nop.Web.Framework;

namespace Nop.Plugin.TeldeRio.Controllers.Redirect;

[Route("telderio/redirect/buyer")]
public class RedirectBuyerController : BasePublicController
{
    [HttpGet("[action]/{id}")]
    public async Task<IActionResult> Edit([FromRoute] int id, [FromServices] ICustomerService customerService)
    {
        // An unknown customer id ends here with a 404 rather than redirecting into the admin area.
        var buyer = await customerService.GetCustomerByIdAsync(id);
        if (buyer is null)
        {
            return InvokeHttp404();
        }

        return RedirectToAction("Edit", "Customer", new { id = id, area = AreaNames.ADMIN });
    }
}
