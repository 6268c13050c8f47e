using Microsoft.AspNetCore.Mvc;
using Nop.Core.Domain.Orders;
using Nop.Data;
using Nop.Web.Controllers;
using Nop.Web.Framework;

namespace Nop.Plugin.TeldeRio.Controllers.Redirect
{
    [Route("telderio/redirect/shippingAddress")]
    public class RedirectShippingAddressController : BasePublicController
    {
        [HttpGet("[action]/{id}")]
        public async Task<IActionResult> EditByOrder(
            [FromRoute] int id,
            [FromServices] IRepository<Order> orderRepository)
        {
            // Only the order's own id and its shipping address id feed the admin address-edit
            // redirect, so the order must exist first.
            var order = await orderRepository.Table
                .FirstOrDefaultAsync(o => o.Id == id);
            if (order == null)
            {
                return InvokeHttp404();
            }

            return RedirectToAction("AddressEdit", "Order", new { addressId = order.ShippingAddressId, orderId = order.Id, area = AreaNames.ADMIN });
        }
    }
}
