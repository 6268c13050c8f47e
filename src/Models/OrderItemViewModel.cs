using System.Diagnostics;
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

[DebuggerDisplay("{Id} {SKU} {Name} {Quantity}pcs x {Price}{PriceCurrencyId} = {Amount}{AmountCurrencyId}")]
public class OrderItemViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("productId")]
    public int ProductId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("sku")]
    public string SKU { get; set; }

    [JsonProperty("quantity")]
    public int Quantity { get; set; }

    /// <summary>
    /// Line total, shown in the debugger view as Quantity x Price, e.g. 3 x 10.00 = 30.00. Each
    /// amount has its own currency id.
    /// </summary>
    [JsonProperty("amount")]
    public decimal Amount { get; set; }

    [JsonProperty("amountCurrencyId")]
    public string AmountCurrencyId { get; set; }

    [JsonProperty("price")]
    public decimal Price { get; set; }

    [JsonProperty("priceCurrencyId")]
    public string PriceCurrencyId { get; set; }

    /// <summary>
    /// Kept out of JSON, so it is only set and read in process.
    /// </summary>
    [JsonIgnore]
    public string AttributesXml { get; set; }

    [JsonProperty("attributeDescription")]
    public string AttributeDescription { get; set; }

    [JsonProperty("axes")]
    public List<AxisModel> Axes { get; set; }

    [JsonProperty("shippingMethod")]
    public string ShippingMethod { get; set; }
}
