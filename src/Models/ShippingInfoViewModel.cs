using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class DeliveryDateViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("displayOrder")]
    public int DisplayOrder { get; set; }
}

/// <summary>
/// Bundles the measurement unit names, one currency and the delivery date options used for
/// shipping.
/// </summary>
public class ShippingInfoViewModel
{
    [JsonProperty("measurements")]
    public MeasureSettingsViewModel Measurements { get; set; }

    [JsonProperty("currency")]
    public CurrencyViewModel Currency { get; set; }

    [JsonProperty("deliveryDates")]
    public IEnumerable<DeliveryDateViewModel> DeliveryDates { get; set; }
}
