namespace Nop.Plugin.TeldeRio.Models.ListStock;

/// <summary>
/// A plain class rather than a BaseNopModel record, so instances compare by reference.
/// </summary>
public class ShippingAddressViewModel
{
    /// <summary>
    /// Gets or sets the name of the contact person
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the postal zip code
    /// </summary>
    public string PostalCode { get; set; }

    /// <summary>
    /// Gets or sets the state or province
    /// </summary>
    public string StateOrProvince { get; set; }

    /// <summary>
    /// Gets or sets the city name
    /// </summary>
    public string CityName { get; set; }

    /// <summary>
    /// Gets or sets the first stret
    /// </summary>
    public string Street1 { get; set; }

    /// <summary>
    /// Gets or sets the second stret
    /// </summary>
    public string Street2 { get; set; }

    /// <summary>
    /// Gets or sets the CountryISOId in numeric format
    /// </summary>
    public int? CountryISOIdNumeric { get; set; }

    /// <summary>
    /// Gets or sets the CountryISOId in alphabetic format
    /// </summary>
    public string CountryISOIdAlphabetic { get; set; }

    /// <summary>
    /// The country may arrive as a numeric ISO code, an alphabetic code or a name. The numeric one
    /// is nullable, so any of them may be absent.
    /// </summary>
    public string CountryName { get; set; }
}
