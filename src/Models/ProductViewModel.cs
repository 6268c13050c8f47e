using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// Read side of a variation. Unlike the edit model, quantity, the stock flag and the threshold are
/// not nullable, so missing fields read as 0 or false.
/// </summary>
public class ProductVariationViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("quantity")]
    public int Quantity { get; set; }

    [JsonProperty("sku")]
    public string SKU { get; set; }

    /// <summary>
    /// Nullable, unlike ProductViewModel.Price, so a variation without its own price reads as null.
    /// </summary>
    [JsonProperty("price")]
    public decimal? Price { get; set; }

    [JsonProperty("picture")]
    public PictureViewModel Picture { get; set; }

    /// <summary>
    /// Excluded from JSON; it is set and used only in process.
    /// </summary>
    [JsonIgnore]
    public string AttributesXml { get; set; }

    [JsonProperty("axes")]
    public List<AxisModel> Axes { get; set; }

    [JsonProperty("allowOutOfStockOrders")]
    public bool AllowOutOfStockOrders { get; set; }

    [JsonProperty("manufacturerPartNumber")]
    public string ManufacturerPartNumber { get; set; }

    [JsonProperty("notifyAdminForQuantityBelow")]
    public int NotifyAdminForQuantityBelow { get; set; }

    [JsonProperty("gtin")]
    public string GTIN { get; set; }
}

public class ProductViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("categoryIds")]
    public IEnumerable<int> CategoryIds { get; set; }

    [JsonProperty("sku")]
    public string SKU { get; set; }

    [JsonProperty("gtin")]
    public string GTIN { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("createdOnUtc")]
    public DateTime? CreatedOnUTC { get; set; }

    [JsonProperty("updatedOnUtc")]
    public DateTime? UpdatedOnUtc { get; set; }

    [JsonProperty("expiring")]
    public DateTime? Expiring { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("price")]
    public decimal Price { get; set; }

    /// <summary>
    /// Not nullable, so a product with no RRP reads 0 here, while the edit model uses null.
    /// </summary>
    [JsonProperty("priceRRP")]
    public decimal PriceRRP { get; set; }

    [JsonProperty("currencyId")]
    public string CurrencyId { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("pictures")]
    public IEnumerable<PictureViewModel> Pictures { get; set; }

    [JsonProperty("specificationAttributes")]
    public Dictionary<int, IEnumerable<ProductSpecificationAttributeModel>> SpecificationAttributes { get; set; }

    [JsonProperty("shippingOptions")]
    public ShippingOptionsModel ShippingOptions { get; set; }

    [JsonProperty("availableForPreOrder")]
    public int AvailableForPreOrder { get; set; }

    [JsonProperty("preOrderAvailabilityStart")]
    public DateTime? PreOrderAvailabilityStart { get; set; }

    /// <summary>
    /// Product-level stock. Per the edit model, it applies when inventory is not tracked per
    /// variation.
    /// </summary>
    [JsonProperty("quantity")]
    public int Quantity { get; set; }

    [JsonProperty("useMultipleWarehouses")]
    public bool UseMultipleWarehouses { get; set; }

    [JsonProperty("warehouseId")]
    public int WarehouseId { get; set; }

    [JsonProperty("variations")]
    public List<ProductVariationViewModel> Variations { get; set; }

    [JsonProperty("variationAxes")]
    public List<AxisModel> VariationAxes { get; set; }
}
