using System.Diagnostics;
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

[DebuggerDisplay("{OrderId} {TrackingNumber} {ShippedDateUTC} {ShippingNotes}")]
public class OrderShipModel
{
    [JsonProperty("orderId")]
    public int OrderId { get; set; }

    /// <summary>
    /// One order can be split across several shipments, each with its own tracking and items.
    /// </summary>
    [JsonProperty("shipments")]
    public List<OrderShipmentModel> Shipments { get; set; }

    [JsonProperty("shippingStatus")]
    public Order.OrderShippingStatusEnum ShippingStatus { get; set; }
}
