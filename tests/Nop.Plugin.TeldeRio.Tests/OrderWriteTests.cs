using System.Collections.Concurrent;
using System.Net;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Messages;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Shipping;
using Nop.Plugin.TeldeRio.Domain;
using Nop.Services.Events;

namespace Nop.Plugin.TeldeRio.Tests;

/// <summary>
/// The list is static because a new scoped instance handles each event. The concurrent queue is
/// shared by every test in the process, so checks only look for their own shipment id.
/// </summary>
public class ShipmentSentRecorder : IConsumer<ShipmentSentEvent>
{
    public static readonly ConcurrentQueue<int> ShipmentIds = new();

    public Task HandleEventAsync(ShipmentSentEvent eventMessage)
    {
        ShipmentIds.Enqueue(eventMessage.Shipment.Id);
        return Task.CompletedTask;
    }
}

/// <summary>The store with a consumer of the shipment-sent event.</summary>
public class OrderStoreFactory : StoreFactory
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // The base registrations run first, so this consumer is added on top of the store's own
        // setup.
        base.ConfigureWebHost(builder);
        builder.ConfigureTestServices(services => services.AddScoped<IConsumer<ShipmentSentEvent>, ShipmentSentRecorder>());
    }
}

public class OrderWriteTests(OrderStoreFactory store) : IClassFixture<OrderStoreFactory>
{
    /// <summary>
    /// Attribute XML of an order line. The cancel tests expect LARGE to match the Size "L" axis and
    /// combination 2, and MEDIUM to match combination 1.
    /// </summary>
    private const string LARGE = "<Attributes><ProductAttribute ID=\"1\"><ProductAttributeValue><Value>2</Value></ProductAttributeValue></ProductAttribute></Attributes>";
    private const string MEDIUM = "<Attributes><ProductAttribute ID=\"1\"><ProductAttributeValue><Value>1</Value></ProductAttributeValue></ProductAttribute></Attributes>";

    /// <summary>
    /// Axes payload with one "Size" axis holding a single value.
    /// </summary>
    private static object Size(string size) => new[] { new { name = "Size", values = new[] { new { value = size } } } };

    private Task<HttpResponseMessage> ShipAsync(int orderId, int shippingStatus, params object[] shipments) =>
        store.SendAsync(HttpMethod.Put, "/telderio/Order/Ship", new { orderId, shippingStatus, shipments });

    private Task<HttpResponseMessage> CancelAsync(int orderId, params object[] lines) =>
        store.SendAsync(HttpMethod.Put, "/telderio/Order/Cancel", new { orderId, lines });

    private async Task<Order> OrderAsync(int id) => (await store.RowsAsync<Order>(o => o.Id == id)).Single();

    /// <summary>
    /// A positive combinationId takes precedence; otherwise the product's own stock is read.
    /// </summary>
    private async Task<int> StockAsync(int combinationId = 0, int productId = 0) => combinationId > 0
        ? (await store.RowsAsync<ProductAttributeCombination>(c => c.Id == combinationId)).Single().StockQuantity
        : (await store.RowsAsync<Product>(p => p.Id == productId)).Single().StockQuantity;

    [Fact]
    public async Task Ship_CreatesTheShipmentOnceThenUpdatesIt()
    {
        var shipment = new { trackingNumber = "TRK-2", trackingUrl = "https://track.example/TRK-2", shippedDateUtc = DateTime.UtcNow.Date, shippingNotes = "box 1", totalWeight = 1m };

        // 25 is PartiallyShipped and 30 is Shipped, as the status checks below confirm.
        Assert.Equal(HttpStatusCode.OK, (await ShipAsync(2, 25, shipment)).StatusCode);

        Assert.Equal(ShippingStatus.PartiallyShipped, (await OrderAsync(2)).ShippingStatus);
        var created = (await store.RowsAsync<Shipment>(s => s.OrderId == 2)).Single();
        Assert.Equal(("box 1", 1m), (created.AdminComment, created.TotalWeight));
        Assert.Equal((3, 1), (await store.RowsAsync<ShipmentItem>(i => i.ShipmentId == created.Id)).Select(i => (i.OrderItemId, i.Quantity)).Single());
        var email = (await store.RowsAsync<QueuedEmail>(e => e.Subject == "Your order #2 has been shipped")).Single();
        Assert.Equal("ben@example.com", email.To);
        // The note holds the queued email's id, so it must be written after the email is queued.
        Assert.Contains($"Queued email identifiers: {email.Id}.", (await store.RowsAsync<OrderNote>(n => n.OrderId == 2)).Last().Note);
        Assert.Contains(created.Id, ShipmentSentRecorder.ShipmentIds);
        Assert.Equal("https://track.example/TRK-2", (await store.RowsAsync<ShipmentTracking>(t => t.TrackingNumber == "TRK-2")).Single().TrackingUrl);

        // The same tracking number updates the existing shipment instead of adding one. The new
        // URL and weight count as a change and queue a second email.
        await ShipAsync(2, 30, shipment with { trackingUrl = "https://other.example/TRK-2", totalWeight = 2m });

        var order = await OrderAsync(2);
        Assert.Equal((OrderStatus.Complete, ShippingStatus.Shipped), (order.OrderStatus, order.ShippingStatus));
        Assert.Equal(2m, (await store.RowsAsync<Shipment>(s => s.OrderId == 2)).Single().TotalWeight);
        Assert.Equal(2, (await store.RowsAsync<QueuedEmail>(e => e.Subject == "Your order #2 has been shipped")).Count);
        Assert.Equal("https://other.example/TRK-2", (await store.RowsAsync<ShipmentTracking>(t => t.TrackingNumber == "TRK-2")).Single().TrackingUrl);

        // Nothing differs from the stored shipment, so no email is queued and the count stays at
        // 2.
        await ShipAsync(2, 30, shipment with { totalWeight = 2m });
        Assert.Equal(2, (await store.RowsAsync<QueuedEmail>(e => e.Subject == "Your order #2 has been shipped")).Count);

        var view = (await store.GetAsync("/telderio/Order/ByIds?orderIds=2")).Single();
        Assert.Equal(("TRK-2", "KG"), ((string)view["shipments"].Single()["trackingNumber"], (string)view["shipments"].Single()["totalWeightUnit"]));
        Assert.Equal(3, (int)view["shipments"].Single()["shipmentItems"].Single()["orderItemId"]);
        Assert.Equal(DateTime.UtcNow.Date, (DateTime)view["shipped"]);
    }

    [Fact]
    public async Task Ship_StatusBranchesCompleteAndReopenTheOrder()
    {
        await ShipAsync(3, 30);
        var shipped = await OrderAsync(3);
        Assert.Equal((OrderStatus.Complete, ShippingStatus.Shipped), (shipped.OrderStatus, shipped.ShippingStatus));

        // Going back to 25 reopens the order as Processing. No shipments are passed, so none are
        // created.
        await ShipAsync(3, 25);
        var reopened = await OrderAsync(3);
        Assert.Equal((OrderStatus.Processing, ShippingStatus.PartiallyShipped), (reopened.OrderStatus, reopened.ShippingStatus));
        Assert.Empty(await store.RowsAsync<Shipment>(s => s.OrderId == 3));

        Assert.Equal(HttpStatusCode.NotFound, (await ShipAsync(999, 30)).StatusCode);
    }

    [Fact]
    public async Task Cancel_CancelsAndTakesBackTheLinesSentAfterTheRestock()
    {
        var (large, travelGuide) = (await StockAsync(combinationId: 2), await StockAsync(productId: 2));
        // DefaultIfEmpty yields 0 on an empty table, so the filter below still selects every new
        // row.
        var lastHistoryId = (await store.RowsAsync<StockQuantityHistory>()).Select(h => h.Id).DefaultIfEmpty().Max();

        // Cancelling restocks the order lines, then the listed lines, which count as sent after
        // the restock, are taken back.
        Assert.Equal(HttpStatusCode.OK, (await CancelAsync(1, new { productId = 1, axes = Size("L"), quantity = 2 }, new { productId = 2, quantity = 1 })).StatusCode);

        Assert.Equal(OrderStatus.Cancelled, (await OrderAsync(1)).OrderStatus);
        Assert.NotNull((DateTime?)(await store.GetAsync("/telderio/Order/ByIds?orderIds=1")).Single()["cancelled"]);
        // Restock and take-back cancel each other out, so both stock levels end where they
        // started.
        Assert.Equal((large, travelGuide), (await StockAsync(combinationId: 2), await StockAsync(productId: 2)));
        var history = await store.RowsAsync<StockQuantityHistory>(h => h.Id > lastHistoryId && h.Message.Contains("[#1010]"));
        // Only the take-back rows carry [#1010]: -2 on combination 2, and -1 on product 2, which
        // has no combination.
        Assert.Equal(new[] { (1, (int?)2, -2), (2, null, -1) }, history.Select(h => (h.ProductId, h.CombinationId, h.QuantityAdjustment)));

        // Cancelling an order that is already cancelled still answers OK and leaves stock
        // unchanged.
        Assert.Equal(HttpStatusCode.OK, (await CancelAsync(1, new { productId = 2, quantity = 1 })).StatusCode);
        Assert.Equal(travelGuide, await StockAsync(productId: 2));
        Assert.Equal(HttpStatusCode.NotFound, (await CancelAsync(999)).StatusCode);
    }

    [Fact]
    public async Task Cancel_TakesBackOnlyLinesWhoseProductAndAxesMatch()
    {
        // The order is inserted directly, so the attributes of its lines are known exactly.
        var order = new Order { OrderGuid = Guid.NewGuid(), CustomerId = 1, OrderStatus = OrderStatus.Pending, CreatedOnUtc = DateTime.UtcNow };
        await store.InsertAsync(order);
        await store.InsertAsync(new OrderItem { OrderId = order.Id, ProductId = 1, Quantity = 1, AttributesXml = MEDIUM });
        await store.InsertAsync(new OrderItem { OrderId = order.Id, ProductId = 1, Quantity = 3, AttributesXml = LARGE });
        var (medium, large) = (await StockAsync(combinationId: 1), await StockAsync(combinationId: 2));

        // The "L" line is restocked by 3 and taken back by 3. Product 2 matches no line, so only
        // the medium line's +1 remains.
        await CancelAsync(order.Id, new { productId = 1, axes = Size("L"), quantity = 3 }, new { productId = 2, quantity = 5 });

        Assert.Equal((medium + 1, large), (await StockAsync(combinationId: 1), await StockAsync(combinationId: 2)));
    }
}
