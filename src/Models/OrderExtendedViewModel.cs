using System.Diagnostics;
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

[DebuggerDisplay("{Id} Shipped:{Shipped} Cancelled:{Cancelled} {ExtendedId} {Created} {Amount}{CurrencyId}")]
public class OrderExtendedViewModel
{
    [JsonProperty("id")]
    public int Id { get; set; }

    /// <summary>
    /// Null until the order ships; Cancelled and Paid follow the same null-means-not-yet rule.
    /// </summary>
    [JsonProperty("shipped")]
    public DateTime? Shipped { get; set; }

    [JsonProperty("cancelled")]
    public DateTime? Cancelled { get; set; }

    [JsonProperty("extendedId")]
    public string ExtendedId { get; set; }

    /// <summary>
    /// Not nullable, so a missing created field leaves DateTime.MinValue rather than null.
    /// </summary>
    [JsonProperty("created")]
    public DateTime Created { get; set; }

    [JsonProperty("paid")]
    public DateTime? Paid { get; set; }

    [JsonProperty("transactionId")]
    public string TransactionId { get; set; }

    /// <summary>
    /// This property is obsolete in favor of Shipments. Only being posted by older versions of the api.
    /// </summary>
    [Obsolete]
    [JsonProperty("trackingNumber")]
    public string TrackingNumber { get; set; }

    [JsonProperty("shippingNotes")]
    public string ShippingNotes { get; set; }

    [JsonProperty("amount")]
    public decimal Amount { get; set; }

    [JsonProperty("currencyId")]
    public string CurrencyId { get; set; }

    /// <summary>
    /// Shipping cost has its own currency, which may differ from CurrencyId, so check both ids
    /// before adding it to Amount.
    /// </summary>
    [JsonProperty("shippingCost")]
    public decimal ShippingCost { get; set; }

    [JsonProperty("shippingCurrencyId")]
    public string ShippingCurrencyId { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("orderNotes")]
    public string OrderNotes { get; set; }

    [JsonProperty("customer")]
    public CustomerViewModel Customer { get; set; }

    [JsonProperty("shippingAddress")]
    public ShippingAddressViewModel ShippingAddress { get; set; }

    /// <summary>
    /// Left null, not empty, when the field is absent from the JSON.
    /// </summary>
    [JsonProperty("items")]
    public IEnumerable<OrderItemViewModel> Items { get; set; }

    [JsonProperty("shipments")]
    public List<ShipmentViewModel> Shipments { get; set; }
}
