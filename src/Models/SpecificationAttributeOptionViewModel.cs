using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models
{
    /// <summary>
    /// Id is non-nullable, so a payload without "id" deserializes as 0.
    /// </summary>
    public class SpecificationAttributeOptionViewModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
