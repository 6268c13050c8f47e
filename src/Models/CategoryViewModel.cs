using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class CategoryViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// Not nullable, so a missing parentId deserializes as 0 rather than null.
    /// </summary>
    [JsonProperty("parentId")]
    public int ParentId { get; set; }

    [JsonProperty("displayOrder")]
    public int DisplayOrder { get; set; }

    [JsonProperty("children")]
    public IEnumerable<CategoryViewModel> Children { get; set; }
}
