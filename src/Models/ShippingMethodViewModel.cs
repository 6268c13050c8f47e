/*
 * Shape shipping methods for JSON: a method with an id and a name, and a product's method by name
 * only.
 */
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class ShippingMethodViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }
}

public class ProductShippingMethodViewModel
{
    [JsonProperty("name")]
    public string Name { get; set; }
}
