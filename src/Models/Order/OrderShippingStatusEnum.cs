namespace Nop.Plugin.TeldeRio.Models.Order;

/// <summary>
/// Numeric values are part of the API contract; renumbering breaks callers.
/// </summary>
public enum OrderShippingStatusEnum
{
    PartiallyShipped = 25,

    Shipped = 30
}
