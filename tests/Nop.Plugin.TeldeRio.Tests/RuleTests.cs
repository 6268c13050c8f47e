using Nop.Core.Domain.Shipping;
using Nop.Plugin.TeldeRio.Extensions;
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Tests;

public class RuleTests
{
    private static AxisModel Axis(string name, params string[] values) =>
        new() { Name = name, Values = values.Select(value => new AxisValueModel { Value = value }).ToList() };

    [Fact]
    public void AxisEquals_ComparesNamesAndValuesInAnyOrder()
    {
        var left = new[] { Axis("Size", "M"), Axis("Color", "Red", "Blue") };

        // The order of axes and of values within an axis is ignored.
        Assert.True(left.AxisEquals(new[] { Axis("Color", "Blue", "Red"), Axis("Size", "M") }));
        // An axis present on only one side makes the lists unequal.
        Assert.False(left.AxisEquals(new[] { Axis("Size", "M") }));
        Assert.False(left.AxisEquals(new[] { Axis("Size", "L"), Axis("Color", "Red", "Blue") }));
        Assert.False(left.AxisEquals(new[] { Axis("Fit", "M"), Axis("Color", "Red", "Blue") }));
        // An axis with an empty value list differs from one whose Values are null.
        Assert.False(new[] { Axis("Size") }.AxisEquals(new[] { new AxisModel { Name = "Size" } }));
    }

    [Fact]
    public void AxisEquals_TreatsNullAsEqualOnlyToNull()
    {
        Assert.True(((AxisModel[])null).AxisEquals(null));
        Assert.False(((AxisModel[])null).AxisEquals(new[] { Axis("Size", "M") }));
        Assert.False(new[] { Axis("Size", "M") }.AxisEquals(null));
    }

    [Fact]
    public void IsShipmentChanged_MarksUpdatesAndEmailsOnlyForTrackingOrWeight()
    {
        // Each check starts from a fresh shipment, so changes written by IsShipmentChanged can be
        // read back.
        static (bool Changed, bool SendEmail, Shipment Shipment) Check(OrderShipmentModel model)
        {
            var shipment = new Shipment { TrackingNumber = "T1", AdminComment = "note", TotalWeight = 1m };
            var sendEmail = false;
            // sendEmail starts false, so a true afterwards comes only from this call.
            var changed = model.IsShipmentChanged(shipment, ref sendEmail);
            return (changed, sendEmail, shipment);
        }

        var same = Check(new() { TrackingNumber = "T1", ShippingNotes = "note", TotalWeight = 1m });
        Assert.Equal((false, false), (same.Changed, same.SendEmail));

        // A changed note updates the shipment without queuing an email. Only tracking number or
        // weight do that.
        var notes = Check(new() { TrackingNumber = "T1", ShippingNotes = "new note", TotalWeight = 1m });
        Assert.Equal((true, false, "new note"), (notes.Changed, notes.SendEmail, notes.Shipment.AdminComment));

        var tracking = Check(new() { TrackingNumber = "T2", ShippingNotes = "note", TotalWeight = 1m });
        Assert.Equal((true, true, "T2"), (tracking.Changed, tracking.SendEmail, tracking.Shipment.TrackingNumber));

        var weight = Check(new() { TrackingNumber = "T1", ShippingNotes = "note", TotalWeight = 2m });
        Assert.Equal((true, true, 2m), (weight.Changed, weight.SendEmail, weight.Shipment.TotalWeight));
    }
}
