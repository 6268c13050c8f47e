using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class ShippingAddressViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("phoneNumber")]
    public string PhoneNumber { get; set; }

    /// <summary>
    /// Country arrives three ways: as a numeric code, a letter code and a name. The numeric one is
    /// a nullable int, so 056 reads as 56 and a missing value as null.
    /// </summary>
    [JsonProperty("countryIsoIdNumeric")]
    public int? CountryISOIdNumeric { get; set; }

    [JsonProperty("countryIsoIdAlphabetic")]
    public string CountryISOIdAlphabetic { get; set; }

    [JsonProperty("countryName")]
    public string CountryName { get; set; }

    [JsonProperty("postalCode")]
    public string PostalCode { get; set; }

    [JsonProperty("stateOrProvince")]
    public string StateOrProvince { get; set; }

    [JsonProperty("cityName")]
    public string CityName { get; set; }

    [JsonProperty("street1")]
    public string Street1 { get; set; }

    [JsonProperty("street2")]
    public string Street2 { get; set; }
}
