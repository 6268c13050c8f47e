using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record ProductVariationViewModel : BaseNopEntityModel
{
    /// <summary>
    /// Attributes of the Product for this variation
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.AttributesXml")]
    public string AttributesXml { get; set; }

    /// <summary>
    /// stock number - null if unlimited stock
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.Quantity")]
    public int? Quantity { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.AllowOutOfStockOrders")]
    public bool AllowOutOfStockOrders { get; set; }

    /// <summary>
    /// Differs from the main product sku, this is a product variation specific sku
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.SKU")]
    public string SKU { get; set; }

    /// <summary>
    /// Nullable, unlike ProductViewModel.Price, so a variation can leave its price unset.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.Price")]
    public decimal? Price { get; set; }

    /// <summary>
    /// image for this variation - if any
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.Picture")]
    public PictureViewModel Picture { get; set; }

    /// <summary>
    /// specific data for this variation
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.Axes")]
    public List<AxisModel> Axes { get; set; }

    /// <summary>
    /// Variation-level GTIN, held apart from ProductViewModel.GTIN in the same way as the variation
    /// SKU.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.ProductVariation.GTIN")]
    public string GTIN { get; set; }
}
