// Stand-in for nopCommerce 4.70 (Nop.Core.Domain.Shipping): the shipping entities that the TeldeRio plugin uses.
namespace Nop.Core.Domain.Shipping;

public enum ShippingStatus { ShippingNotRequired = 10, NotYetShipped = 20, PartiallyShipped = 25, Shipped = 30, Delivered = 40 }

public class Shipment : BaseEntity
{
    public int OrderId { get; set; }
    public string TrackingNumber { get; set; }
    public decimal? TotalWeight { get; set; }
    public DateTime? ShippedDateUtc { get; set; }
    public string AdminComment { get; set; }
    public DateTime CreatedOnUtc { get; set; }
}

public class ShipmentItem : BaseEntity
{
    public int ShipmentId { get; set; }
    public int OrderItemId { get; set; }
    public int Quantity { get; set; }
}

public class ShippingMethod : BaseEntity
{
    public string Name { get; set; }
    public int DisplayOrder { get; set; }
}

public class DeliveryDate : BaseEntity
{
    public string Name { get; set; }
    public int DisplayOrder { get; set; }
}

/// <summary>Published when a shipment is sent.</summary>
public class ShipmentSentEvent(Shipment shipment)
{
    public Shipment Shipment { get; } = shipment;
}
