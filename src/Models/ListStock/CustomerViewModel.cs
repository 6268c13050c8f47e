using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;
using System.ComponentModel.DataAnnotations;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

/// <summary>
/// Holds customer data that is transportable through SOAP
/// </summary>
public partial record CustomerViewModel : BaseNopModel
{
    /// <summary>
    /// The identifier of the customer
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.UserId")]
    public int UserId { get; set; }

    /// <summary>
    /// Gets or sets the comapny name
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.Company")]
    public string Company { get; set; }

    /// <summary>
    /// Gets or sets the gender
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.Gender")]
    public string Gender { get; set; }

    /// <summary>
    /// Gets or sets the customer firts name
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.FirstName")]
    public string FirstName { get; set; }

    /// <summary>
    /// Gets or sets the customer last name
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.LastName")]
    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the customer email
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.Email")]
    public string Email { get; set; }

    /// <summary>
    /// Gets or sets the customer website
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.Website")]
    public string Website { get; set; }

    /// <summary>
    /// Gets or sets the language
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.LanguageId")]
    public string LanguageId { get; set; }

    /// <summary>
    /// Gets or sets the country ISO ID
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.CountryId")]
    public string CountryId { get; set; }

    /// <summary>
    /// Gets or sets the currency
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.CurrencyId")]
    public string CurrencyId { get; set; }

    /// <summary>
    /// Gets or sets the date of birth
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Customer.DateOfBirth")]
    public DateTime? DateOfBirth { get; set; }
}
