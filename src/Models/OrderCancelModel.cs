using System.Diagnostics;
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class OrderCancelLineModel
{
    [JsonProperty("productId")]
    public int ProductId { get; set; }

    /// <summary>
    /// Axis values narrow the product to one of its variations, since ProductId alone covers all of
    /// them.
    /// </summary>
    [JsonProperty("axes")]
    public List<AxisModel> Axes { get; set; }

    [JsonProperty("quantity")]
    public int Quantity { get; set; }

    [JsonProperty("lineStockStatus")]
    public int LineStockStatus { get; set; }
}

[DebuggerDisplay("{OrderId}")]
public class OrderCancelModel
{
    [JsonProperty("orderId")]
    public int OrderId { get; set; }

    [JsonProperty("lines")]
    public List<OrderCancelLineModel> Lines { get; set; }
}
