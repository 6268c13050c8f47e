using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;
using System.ComponentModel.DataAnnotations;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

/// <summary>
///  Holds an item of each WebOrder lines, typically line items are the products
/// </summary>
public partial record OrderItemViewModel : BaseNopModel
{
    /// <summary>
    /// The owning order's id is held as a string, not an int.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.OrderId")]
    public string OrderId { get; set; }

    /// <summary>
    /// Gets or sets the axes. Axes are variants of the main article.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.Axes")]
    public List<AxisModel> Axes { get; set; }

    /// <summary>
    /// Set per line, so lines of one order can carry different shipping methods.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.ShippingMethod")]
    public string ShippingMethod { get; set; }

    /// <summary>
    /// Gets or sets the external ID for the line.
    /// </summary>
    public string ExternalId { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.Definition")]
    public string Definition { get; set; }

    /// <summary>
    /// quantity. Values: Number > 0.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.Quantity")]
    public int Quantity { get; set; }

    /// <summary>
    /// Amount and Price each have their own currency code, so they need not share a currency. Tax
    /// has no code of its own.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.Amount")]
    public decimal Amount { get; set; }

    /// <summary>
    /// Currency of Amount. It has no display name.
    /// </summary>
    public string AmountCurrencyId { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.Tax")]
    public decimal Tax { get; set; }

    /// <summary>
    /// Line grouping code.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.GroupId")]
    public string GroupId { get; set; }

    /// <summary>
    /// The value of the reference ID provided with OrderMaintenance. Values: String.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.ReferenceId")]
    public string ReferenceId { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.PurchaseOrderId")]
    public string PurchaseOrderId { get; set; }

    /// <summary>
    /// The unit price of one article including tax
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.Price")]
    public decimal Price { get; set; }

    /// <summary>
    /// No attribute enforces the 255-character limits noted on Name and SKU, or the positive
    /// Quantity. Validate before relying on them.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.PriceCurrencyId")]
    public string PriceCurrencyId { get; set; }
    /// <summary>
    /// Customer Description for the line item.
    /// </summary>
    public string CustomDescription { get; set; }

    /// <summary>
    /// gets or sets the article name for this line. Values: String max. 255.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.Name")]
    public string Name { get; set; }

    /// <summary>
    /// gets or sets the article SKU for this line. Values: String max. 255.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.OrderItem.SKU")]
    public string SKU { get; set; }
}
