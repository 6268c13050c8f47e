using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// Marked obsolete, so any reference to this type raises a build warning.
/// </summary>
[Obsolete]
public class CountryViewModel
{
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// Held as an int, so a code such as 004 reads back as 4.
    /// </summary>
    [JsonProperty("numericIsoCode")]
    public int NumericIsoCode { get; set; }

    [JsonProperty("twoLetterIsoCode")]
    public string TwoLetterIsoCode { get; set; }

    [JsonProperty("threeLetterIsoCode")]
    public string ThreeLetterIsoCode { get; set; }

    [JsonProperty("allowsBilling")]
    public bool AllowsBilling { get; set; }

    [JsonProperty("allowsShipping")]
    public bool AllowsShipping { get; set; }

    [JsonProperty("isPublished")]
    public bool IsPublished { get; set; }
}
