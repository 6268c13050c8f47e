using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class ShipmentItemViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    /// <summary>
    /// Points at an order item's Id. Quantity counts only what this shipment carries.
    /// </summary>
    [JsonProperty("orderItemId")]
    public int OrderItemId { get; set; }

    [JsonProperty("quantity")]
    public int Quantity { get; set; }
}

public class ShipmentViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("trackingNumber")]
    public string TrackingNumber { get; set; }

    [JsonProperty("totalWeight")]
    public decimal? TotalWeight { get; set; }

    /// <summary>
    /// TotalWeight has no meaning without this unit name, so the two travel together.
    /// </summary>
    [JsonProperty("totalWeightUnit")]
    public string TotalWeightUnit { get; set; }

    [JsonProperty("shippedDateUtc")]
    public DateTime? ShippedDateUtc { get; set; }

    [JsonProperty("shipmentItems")]
    public List<ShipmentItemViewModel> ShipmentItems { get; set; }
}
