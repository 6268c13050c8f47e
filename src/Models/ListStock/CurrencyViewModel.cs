using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record CurrencyViewModel : BaseNopModel
{
    /// <summary>
    /// Display keys here use the shared String group rather than a Currency group, so their
    /// translations are shared with other models.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.String.Code")]
    public string Code { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.isLimitedToStores")]
    public bool isLimitedToStores { get; set; }
    [NopResourceDisplayName("Plugins.Misc.ListStock.String.isPublished")]
    public bool isPublished { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.DisplayOrder")]
    public int DisplayOrder { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.IsPrimary")]
    public bool IsPrimary { get; set; }
}
