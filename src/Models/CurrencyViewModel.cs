using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class CurrencyViewModel
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("code")]
    public string Code { get; set; }

    [JsonProperty("rate")]
    public decimal Rate { get; set; }

    /// <summary>
    /// The JsonProperty names fix the wire fields, so these lower-case properties can be renamed
    /// without changing the JSON.
    /// </summary>
    [JsonProperty("isLimitedToStores")]
    public bool isLimitedToStores { get; set; }

    [JsonProperty("isPublished")]
    public bool isPublished { get; set; }

    [JsonProperty("isPrimary")]
    public bool IsPrimary { get; set; }
}
