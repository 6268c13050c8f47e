using System.Diagnostics;
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

[DebuggerDisplay("{UserId} {Email} {FirstName} {LastName} {Phone} {CountryId}")]
public class CustomerViewModel
{
    [JsonProperty("userId")]
    public int UserId { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("firstName")]
    public string FirstName { get; set; }

    [JsonProperty("lastName")]
    public string LastName { get; set; }

    [JsonProperty("phone")]
    public string Phone { get; set; }

    /// <summary>
    /// A string here, unlike the numeric country code in ShippingAddressViewModel, so don't assume
    /// it parses as a number.
    /// </summary>
    [JsonProperty("countryId")]
    public string CountryId { get; set; }
}
