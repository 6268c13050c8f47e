using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class MeasureDimensionViewModel
{
    [JsonProperty("name")]
    public string Name { get; set; }
}

/// <summary>
/// Carries only unit names for dimensions and weight, with no conversion ratios.
/// </summary>
public class MeasureSettingsViewModel
{
    [JsonProperty("dimensions")]
    public MeasureDimensionViewModel Dimensions { get; set; }

    [JsonProperty("weight")]
    public MeasureWeightViewModel Weight { get; set; }
}

public class MeasureWeightViewModel
{
    [JsonProperty("name")]
    public string Name { get; set; }
}
