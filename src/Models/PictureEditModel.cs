using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class PictureEditModel
{
    /// <summary>
    /// Nullable, unlike PictureViewModel.Id, so a picture can be sent by Url alone.
    /// </summary>
    [JsonProperty("id")]
    public int? Id { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }
}

public class PictureViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }
}
