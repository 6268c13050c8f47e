using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// The create and update subclasses add no members. Nullable fields stay null when left out of the
/// JSON, which keeps them apart from 0 or false.
/// </summary>
public class ProductVariationBaseEditModel
{
    [JsonProperty("id")]
    public int? Id { get; set; }

    [JsonProperty("quantity")]
    public int? Quantity { get; set; }

    [JsonProperty("sku")]
    public string SKU { get; set; }

    [JsonProperty("price")]
    public decimal? Price { get; set; }

    [JsonProperty("priceRRP")]
    public decimal? PriceRRP { get; set; }

    [JsonProperty("picture")]
    public PictureEditModel Picture { get; set; }

    /// <summary>
    /// Work-around to make sure the variation is not deleted when trying to update the product.
    /// This is currently due to the fact that we are sending a list of variations to the backend when updating a product.
    /// This list is not telling the backoffice to add a new variation if the ID is null.
    /// This is a bit confusing as some endpoints are for creating variations, some for updating them..
    /// So, in order to be able to update variations using the ProductEditor, we need to update it in the web dashboard..
    /// </summary>
    [JsonProperty("deleteVariation")]
    public bool? DeleteVariation { get; set; }

    /// <summary>
    /// Never serialized; it is only carried within the plugin.
    /// </summary>
    [JsonIgnore]
    public string AttributesXml { get; set; }

    /// <summary>
    /// Axis values that pick which combination of the product's VariationAxes this variation stands
    /// for.
    /// </summary>
    [JsonProperty("axes")]
    public List<AxisModel> Axes { get; set; }

    [JsonProperty("allowOutOfStockOrders")]
    public bool? AllowOutOfStockOrders { get; set; }

    [JsonProperty("manufacturerPartNumber")]
    public string ManufacturerPartNumber { get; set; }

    /// <summary>
    /// Null means no threshold was sent, which differs from 0.
    /// </summary>
    [JsonProperty("notifyAdminForQuantityBelow")]
    public int? NotifyAdminForQuantityBelow { get; set; }

    [JsonProperty("gtin")]
    public string GTIN { get; set; }
}

public class ProductVariationCreateModel : ProductVariationBaseEditModel
{
}

public class ProductVariationUpdateModel : ProductVariationBaseEditModel
{
}
