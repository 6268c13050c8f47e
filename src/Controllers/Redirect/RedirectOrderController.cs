using Microsoft.AspNetCore.Mvc;
using Nop.Services.Orders;
using Nop.Web.Controllers;
using Nop.Web.Framework;

namespace Nop.Plugin.TeldeRio.Controllers.Redirect;

[Route("telderio/redirect/order")]
public class RedirectOrderController : BasePublicController
{
    [HttpGet("[action]/{id}")]
    public async Task<IActionResult> Edit([FromRoute] int id, [FromServices] IOrderService orderService)
    {
        // An unknown order id ends here with a 404 rather than redirecting into the admin area.
        var order = await orderService.GetOrderByIdAsync(id);
        if (order is null)
        {
            return InvokeHttp404();
        }

        return RedirectToAction("Edit", "Order", new { id = id, area = AreaNames.ADMIN });
    }
}
