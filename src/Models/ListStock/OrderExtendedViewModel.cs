using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record OrderExtendedViewModel : BaseNopModel
{
    /// <summary>
    /// Has no display name, so it gets no resource label.
    /// </summary>
    public string ExtendedId { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.CustomerId")]
    public string CustomerId { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.Created")]
    public DateTime Created { get; set; }

    /// <summary>
    /// Null while no payment date is set. Cancelled follows the same rule.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.Paid")]
    public DateTime? Paid { get; set; }

    /// <summary>
    /// Last 4 Digit for CC, Freetext for Wire
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.VoucherNumber")]
    public string VoucherNumber { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.PaymentMethode")]
    public string PaymentMethod { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.TransactionId")]
    public string TransactionId { get; set; }

    /// <summary>
    /// Gets or sets the web order total amount
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.Amount")]
    public decimal Amount { get; set; }

    /// <summary>
    /// Gets or sets the url to the admin order page
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.Url")]
    public string Url { get; set; }

    /// <summary>
    /// The 3 letter Currency code as defined by ISO4217 (e. g. USD, EUR, GBP)
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.CurrencyId")]
    public string CurrencyId { get; set; }

    /// <summary>
    /// Shipping cost carries its own currency code, so it may not share the order total's currency.
    /// Convert before adding the two.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.ShippingCost")]
    public decimal ShippingCost { get; set; }

    /// <summary>
    /// The 3 letter Currency code as defined by ISO4217 (e. g. USD, EUR, GBP)
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.ShippingCurrencyId")]
    public string ShippingCurrencyId { get; set; }

    /// <summary>
    /// Gets or sets the Hashtable field
    /// </summary>
    public string Hashtable { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.Cancelled")]
    public DateTime? Cancelled { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Order.OrderNotes")]
    public string OrderNotes { get; set; }

    public CustomerViewModel Customer { get; set; }

    public ShippingAddressViewModel ShippingAddress { get; set; }

    /// <summary>
    /// Artikel
    /// </summary>
    public IEnumerable<OrderItemViewModel> Items { get; set; }

    /// <summary>
    /// Items and Shipments have no default, so either may be null when nothing was supplied.
    /// </summary>
    public List<ShipmentViewModel> Shipments { get; set; }

    #region Tracking Services

    /// <summary>
    /// Order-level tracking fields, kept apart from the per-shipment TrackingNumber on
    /// ShipmentViewModel.
    /// </summary>
    public string TrackingNumber { get; set; }
    public string ShippingNotes { get; set; }
    public DateTime? Shipped { get; set; }

    #endregion Tracking Services
}
