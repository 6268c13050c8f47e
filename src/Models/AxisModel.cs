using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// Axis with its values, shared by products, variations, order items, cancel lines and shipment
/// items.
/// </summary>
public class AxisModel
{
    [JsonProperty("axisId")]
    public int AxisId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("values")]
    public List<AxisValueModel> Values { get; set; }
}

public class AxisValueModel
{
    [JsonProperty("axisValueId")]
    public int AxisValueId { get; set; }

    [JsonProperty("value")]
    public string Value { get; set; }
}
