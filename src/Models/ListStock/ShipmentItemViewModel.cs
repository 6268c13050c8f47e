using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record ShipmentItemViewModel : BaseNopModel
{
    #region Static Properties

    /// <summary>
    /// The only field, so a shipment item is identified by this reference alone.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.String.Reference")]
    public string ItemReference { get; set; }

    #endregion Static Properties
}
