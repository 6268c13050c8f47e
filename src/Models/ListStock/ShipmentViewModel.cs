using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record ShipmentViewModel : BaseNopModel
{
    [NopResourceDisplayName("Plugins.Misc.ListStock.Shipment.TrackingNumber")]
    public string TrackingNumber { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Shipment.ShippingOptions")]
    public ShippingOptionsModel ShippingOptions { get; set; }

    /// <summary>
    /// A weight value that only has meaning together with TotalWeightUnit.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.String.TotalAmount")]
    public decimal TotalWeight { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.TotalWeightUnitId")]
    public string TotalWeightUnit { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.DeliveryNotes")]
    public string DeliveryNotes { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.ShippingDate")]
    public DateTime? ShipmentDate { get; set; }

    /// <summary>
    /// Null when not set. Unlike ShipmentDate, it has no display name.
    /// </summary>
    public DateTime? DeliveryDate { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.ShipmentItems")]
    public List<ShipmentItemViewModel> ShipmentItems { get; set; }
}
