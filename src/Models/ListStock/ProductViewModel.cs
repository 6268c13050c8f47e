using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record ProductViewModel : BaseNopModel
{
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Name")]
    public string Name { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.SKU")]
    public string SKU { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.GTIN")]
    public string GTIN { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.ShortDescription")]
    public string ShortDescription { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Description")]
    public string Description { get; set; }
    /// <summary>
    /// Availability is a flag set independently of Quantity, so the two can disagree.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Available")]
    public bool Available { get; set; }

    /// <summary>
    /// stock number - null if unlimited stock (defined in article type)
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Quantity")]
    public int Quantity { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Price")]
    public decimal Price { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.CurrencyId")]
    public string CurrencyId { get; set; }

    /// <summary>
    /// Recommended retail price, held beside Price without a currency code of its own.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.PriceRRP")]
    public decimal PriceRRP { get; set; }

    /// <summary>
    /// The visible tax rate of this product
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.TaxRate")]
    public decimal TaxRate { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Expiring")]
    public DateTime? Expiring { get; set; }

    /// <summary>
    /// Category ids, pictures, specification attributes and variations have no default and may be
    /// null.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Categories")]
    public IEnumerable<int> CategoryIds { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Pictures")]
    public IEnumerable<PictureViewModel> Pictures { get; set; }

    public ShippingOptionsModel ShippingOptions { get; set; }

    #region Preorder

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.AvailableForPreOrder")]
    public int AvailableForPreOrder { get; set; }
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.PreOrderAvailabilityStart")]
    public DateTime? PreOrderAvailabilityStart { get; set; }

    #endregion Preorder

    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Url")]
    public string Url { get; set; } //link to admin page for product

    /// <summary>
    /// attribute name - specification attribute options as per category
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.SpecificationAttributes")]
    public Dictionary<int, IEnumerable<ProductSpecificationAttributeModel>> SpecificationAttributes { get; set; }

    /// <summary>
    /// Each variation's AttributesXml lists its values in VariationAxes order. Reordering
    /// VariationAxes changes how every variation is read.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.Variations")]
    public List<ProductVariationViewModel> Variations { get; set; }

    /// <summary>
    /// order of the axes is important - same order as in the variation xml, as the xml does not contain the axes names
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Product.VariationAxes")]
    public List<AxisModel> VariationAxes { get; set; }
}
