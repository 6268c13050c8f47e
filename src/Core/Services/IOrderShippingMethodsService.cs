using Nop.Core.Domain.Orders;

namespace Nop.Plugin.TeldeRio.Core.Services;

public interface IOrderShippingMethodsService
{
    /// <summary>
    /// The order item map uses any non-null result and otherwise falls back to the order's shipping
    /// method.
    /// </summary>
    Task<string> GetShippingMethodAsync(OrderItem orderItem);
}
