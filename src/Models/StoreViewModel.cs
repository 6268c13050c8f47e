using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// Holds the store settings
/// </summary>
public partial record StoreViewModel : BaseNopEntityModel
{
    /// <summary>
    /// Gets or sets the Store name
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.String.StoreId")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets a store URL
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.String.StoreUrl")]
    public string URL { get; set; }
}
