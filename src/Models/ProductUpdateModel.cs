using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class ProductUpdateModel : ProductBaseEditModel
{
    /// <summary>
    /// Not nullable, so a request without an id deserializes with Id 0.
    /// </summary>
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("updateMode")]
    public ProductUpdateModeEnum UpdateMode { get; set; }
}
