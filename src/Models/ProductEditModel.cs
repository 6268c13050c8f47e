using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// Fields shared by create and update. Value fields are nullable, so a field left out of the JSON
/// stays null, which is distinct from 0, false or an empty list.
/// </summary>
public abstract class ProductBaseEditModel
{
    /// <summary>
    /// The unique stock keeping unit (SKU) used for stock control.
    /// </summary>
    [JsonProperty("sku")]
    public string SKU { get; set; }

    /// <summary>
    /// The global trade item number, commonly referred to as the barcode.
    /// </summary>
    [JsonProperty("gtin")]
    public string GTIN { get; set; }

    /// <summary>
    /// The name of the product.
    /// </summary>
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// The list of categories the product is linked to. Referenced by their IDs.
    /// </summary>
    [JsonProperty("categoryIds")]
    public IEnumerable<int> CategoryIds { get; set; }

    /// <summary>
    /// Retail / market price.
    /// </summary>
    [JsonProperty("price")]
    public decimal? Price { get; set; }

    /// <summary>
    /// Recommended Retail Price. The shop can opt to display this price instead of the retail price.
    /// </summary>
    [JsonProperty("priceRRP")]
    public decimal? PriceRRP { get; set; }

    /// <summary>
    /// The deal price that IsSale uses for its discount display. Null when not sent.
    /// </summary>
    [JsonProperty("dealPrice")]
    public decimal? DealPrice { get; set; }

    /// <summary>
    /// Start and end of the deal window, both in UTC as the names state. Either one may be null.
    /// </summary>
    [JsonProperty("dealStartDateTimeUtc")]
    public DateTime? DealStartDateTimeUtc { get; set; }

    [JsonProperty("dealEndDateTimeUtc")]
    public DateTime? DealEndDateTimeUtc { get; set; }

    /// <summary>
    /// A special display mode. When enabled, it will display price discounts using the set DealPrice on the product.
    /// </summary>
    [JsonProperty("isSale")]
    public bool? IsSale { get; set; }

    /// <summary>
    /// The product description.
    /// </summary>
    [JsonProperty("description")]
    public string Description { get; set; }

    /// <summary>
    /// The available stock quantity, set when the product doesn't track inventory per variation.
    /// </summary>
    [JsonProperty("quantity")]
    public int? Quantity { get; set; }

    /// <summary>
    /// Allows the shop to autodisable the product when the date of today is larger than this date.
    /// </summary>
    [JsonProperty("expiring")]
    public DateTime? Expiring { get; set; }

    /// <summary>
    /// The associated images of this product to be displayed in the webshop.
    /// </summary>
    [JsonProperty("pictures")]
    public IEnumerable<PictureEditModel> Pictures { get; set; }

    /// <summary>
    /// Specification attributes are a way in which the shop owner can display properties of the product that are independent of buying experience.
    /// The key in this dictionary is the attributeTypeId. These types can be multiple choice or custom text.
    /// </summary>
    [JsonProperty("specificationAttributes")]
    public Dictionary<int, IEnumerable<ProductSpecificationAttributeModel>> SpecificationAttributes { get; set; }

    /// <summary>
    /// The shipping properties such as dimensions and weight.
    /// </summary>
    [JsonProperty("shippingOptions")]
    public ShippingOptionsModel ShippingOptions { get; set; }

    /// <summary>
    /// Sets the availability of the product for pre-order.
    /// </summary>
    [JsonProperty("availableForPreOrder")]
    public int? AvailableForPreOrder { get; set; }

    /// <summary>
    /// When using Pre-order, this is the date when the product becomes available.
    /// </summary>
    [JsonProperty("preOrderAvailabilityStart")]
    public DateTime? PreOrderAvailabilityStart { get; set; }

    /// <summary>
    /// A definition of how variations are built up.
    /// </summary>
    [JsonProperty("variationAxes")]
    public List<AxisModel> VariationAxes { get; set; }

    /// <summary>
    /// A declaration of how many variations exist for this product.
    /// </summary>
    [JsonProperty("variations")]
    public List<ProductVariationUpdateModel> Variations { get; set; }

    /// <summary>
    /// A list of brand names for the shop to create or use existing.
    /// </summary>
    [JsonProperty("manufacturers")]
    public IEnumerable<string> Manufacturers { get; set; }
}

/// <summary>
/// Adds nothing to the base. Creation is told apart from update only by the type and the absence of
/// Id and UpdateMode.
/// </summary>
public class ProductCreateModel : ProductBaseEditModel
{
}

/// <summary>
/// In SpecificationAttributes the dictionary key is also the attributeTypeId, so each entry carries
/// that id twice. JSON object keys are strings, so a key 12 travels as "12" and is parsed back to
/// the int.
/// </summary>
public class ProductSpecificationAttributeModel
{
    [JsonProperty("attributeTypeId")]
    public int AttributeTypeId { get; set; }

    /// <summary>
    /// Depending on the type, either CustomValue (custom text) or SpecificationAttributeOptionId
    /// (multiple choice) applies. An option id that is not sent reads 0.
    /// </summary>
    [JsonProperty("customValue")]
    public string CustomValue { get; set; }

    [JsonProperty("specificationAttributeOptionId")]
    public int SpecificationAttributeOptionId { get; set; }
}
