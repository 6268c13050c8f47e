using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class OrderShipmentModel
{
    [JsonProperty("trackingNumber")]
    public string TrackingNumber { get; set; }

    [JsonProperty("trackingUrl")]
    public string TrackingUrl { get; set; }

    [JsonProperty("shippedDateUtc")]
    public DateTime? ShippedDateUTC { get; set; }

    [JsonProperty("shippingNotes")]
    public string ShippingNotes { get; set; }

    [JsonProperty("totalWeight")]
    public decimal? TotalWeight { get; set; }

    [JsonProperty("shipmentItems")]
    public List<ShipmentOrderLineItem> ShipmentItems { get; set; }
}

/// <summary>
/// Has no quantity field, so a shipped line is named by its product and axis values only.
/// </summary>
public class ShipmentOrderLineItem
{
    [JsonProperty("productId")]
    public int ProductId { get; set; }

    [JsonProperty("axisModels")]
    public List<AxisModel> AxisModels { get; set; }
}
