using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Events;
using Nop.Plugin.TeldeRio.Attributes;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Extensions;
using Nop.Plugin.TeldeRio.Infrastructure;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Models.Order;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Catalog;
using Nop.Services.Logging;
using Nop.Services.Messages;
using Nop.Services.Orders;
using Nop.Services.Shipping;
using Nop.Web.Framework.Controllers;

namespace Nop.Plugin.TeldeRio.Controllers.Api;

/// <summary>
/// Every action here runs behind TeldeRioAuthentication and is routed under
/// telderio/order/{action}.
/// </summary>
[TeldeRioAuthentication]
[Route("telderio/[controller]")]
public class OrderController : BasePluginController
{
    /// <summary>
    /// Counts the orders that match the same filters and default date window as All, so a caller
    /// can size its paging through All.
    /// </summary>
    [HttpGet("[action]")]
    public async Task<int> Count(
        [FromServices] IOrderQueryProvider orderQueryProvider,
        [FromQuery] List<OrderStatusEnum>? orderStatuses = null,
        [FromQuery] List<OrderPaymentStatusEnum>? paymentStatuses = null,
        [FromQuery] bool? withoutAvailableForPreOrder = null,
        [FromQuery] DateTime? createdOrModifiedFromUTC = null,
        [FromQuery] DateTime? createdOrModifiedToUTC = null)
    {
        // With neither bound given, the window defaults to the last three months. If only the
        // upper bound is given, no lower bound is applied.
        if (!createdOrModifiedFromUTC.HasValue && !createdOrModifiedToUTC.HasValue)
        {
            createdOrModifiedFromUTC = DateTime.UtcNow.AddMonths(-3);
        }

        var orderIdsQuery = orderQueryProvider
            .GetQuery(orderStatuses, paymentStatuses, withoutAvailableForPreOrder, createdOrModifiedFromUTC, createdOrModifiedToUTC);

        var orderIds = await orderIdsQuery
            .OrderByDescending(o => o.UpdateOnUtc)
            .Select(o => o.Id)
            .ToListAsync();

        // PagedList keeps the size of the whole id list in TotalCount whatever the page, so page 1
        // of size 1 still reports 250 when 250 orders match.
        var orderIdsList = new PagedList<int>(orderIds, 1, 1);

        return orderIdsList?.TotalCount ?? 0;
    }

    /// <summary>
    /// Pages are zero-based: pageIndex 2 with pageSize 100 returns the orders at positions 200 to
    /// 299, newest update first.
    /// </summary>
    [HttpGet("[action]")]
    public async Task<IActionResult> All(
        [FromServices] IOrderQueryProvider orderQueryProvider,
        [FromServices] IOrderService orderService,
        [FromServices] IMappingService mappingService,
        [FromQuery] List<OrderStatusEnum>? orderStatuses = null,
        [FromQuery] List<OrderPaymentStatusEnum>? paymentStatuses = null,
        [FromQuery] bool? withoutAvailableForPreOrder = null,
        [FromQuery] DateTime? createdOrModifiedFromUTC = null,
        [FromQuery] DateTime? createdOrModifiedToUTC = null,
        [FromQuery] int pageIndex = 0,
        [FromQuery] int pageSize = 100)
    {
        if (!createdOrModifiedFromUTC.HasValue && !createdOrModifiedToUTC.HasValue)
        {
            createdOrModifiedFromUTC = DateTime.UtcNow.AddMonths(-3);
        }

        var orderIdsQuery = orderQueryProvider
            .GetQuery(orderStatuses, paymentStatuses, withoutAvailableForPreOrder, createdOrModifiedFromUTC, createdOrModifiedToUTC);

        var orderIds = await orderIdsQuery
            .OrderByDescending(o => o.UpdateOnUtc)
            .Select(o => o.Id)
            .ToListAsync();

        // Paging is done in memory on the full sorted id list, so the ids on a page are fixed by
        // UpdateOnUtc before any order is loaded.
        var orderIdsList = new PagedList<int>(orderIds, pageIndex, pageSize);

        var orders = await orderService.GetOrdersByIdsAsync(orderIdsList.ToArray());
        if (orders?.Any() == true)
        {
            var results = orders.Select(mappingService.MapOrder);
            return Ok(results);
        }

        // An empty page answers 200 with an empty JSON array, never 404.
        return Json(new List<OrderExtendedViewModel>());
    }

    [HttpGet("[action]")]
    public async Task<IActionResult> ByIds(
        [FromQuery] List<int> orderIds,
        [FromServices] IOrderService orderService,
        [FromServices] IMappingService mappingService)
    {
        // A missing or empty id list answers an empty array without querying.
        if (orderIds is not { Count: > 0 }) return Json(new List<OrderExtendedViewModel>());

        var orders = await orderService.GetOrdersByIdsAsync(orderIds.ToArray());
        if (orders.Any())
        {
            // Results are sorted by Id, not by request order, and ids with no order are left out.
            var results = orders
                .OrderBy(o => o.Id)
                .Select(mappingService.MapOrder);
            return Ok(results);
        }

        return Json(new List<OrderExtendedViewModel>());
    }

    /// <summary>
    /// Applies the requested shipping status, then creates or updates each shipment in the model.
    /// An unknown order id answers 404 before anything changes.
    /// </summary>
    [HttpPut("[action]")]
    public async Task<IActionResult> Ship(
        [FromBody] OrderShipModel model,
        [FromServices] IOrderService orderService,
        [FromServices] IShipmentService shipmentService,
        [FromServices] IShipmentTrackerService shipmentTrackerService,
        [FromServices] IWorkflowMessageService workflowMessageService,
        [FromServices] IEventPublisher eventPublisher,
        [FromServices] ILogger logger)
    {
        var order = await orderService.GetOrderByIdAsync(model.OrderId);
        if (order == null) return NotFound();

        try
        {
            switch (model.ShippingStatus)
            {
                // Partial shipping moves a completed order back to Processing. Each change is
                // saved as soon as it is made.
                case OrderShippingStatusEnum.PartiallyShipped:
                    if (order.ShippingStatus is not Nop.Core.Domain.Shipping.ShippingStatus.PartiallyShipped)
                    {
                        order.ShippingStatus = Nop.Core.Domain.Shipping.ShippingStatus.PartiallyShipped;
                        await orderService.UpdateOrderAsync(order);
                    }
                    if (order.OrderStatus is Nop.Core.Domain.Orders.OrderStatus.Complete)
                    {
                        order.OrderStatus = Nop.Core.Domain.Orders.OrderStatus.Processing;
                        await orderService.UpdateOrderAsync(order);
                    }
                    break;
                case OrderShippingStatusEnum.Shipped:
                    // The order is saved only when its status or shipping state differs, so
                    // repeating the call does not rewrite it. Any other requested status leaves
                    // both fields untouched and only the shipments are processed.
                    if (!(order.OrderStatus is Nop.Core.Domain.Orders.OrderStatus.Complete)
                        || !(order.ShippingStatus is Nop.Core.Domain.Shipping.ShippingStatus.Shipped))
                    {
                        order.ShippingStatus = Nop.Core.Domain.Shipping.ShippingStatus.Shipped;
                        order.OrderStatus = Nop.Core.Domain.Orders.OrderStatus.Complete;
                        await orderService.UpdateOrderAsync(order);
                    }
                    break;
            }

            if (model.IsContainsShipment())
            {
                var shipments = await shipmentService.GetShipmentsByOrderIdAsync(order.Id);
                foreach (var shipmentModel in model.Shipments!)
                {
                    // Runs for every shipment in the model, before the model is matched to an
                    // existing shipment.
                    await shipmentTrackerService.SetTrackingNumberByTrackingUrlAsync(shipmentModel.TrackingNumber, shipmentModel.TrackingUrl);
                    var sendEmail = false;

                    // An existing shipment is saved only when the model differs from it.
                    // IsShipmentChanged also decides whether that change warrants the customer
                    // email.
                    if (shipmentModel.TrySelectShipment(shipments, out var shipment))
                    {
                        if (shipmentModel.IsShipmentChanged(shipment!, ref sendEmail))
                        {
                            await shipmentService.UpdateShipmentAsync(shipment!);
                        }
                    }
                    else
                    {
                        shipment = new Nop.Core.Domain.Shipping.Shipment
                        {
                            OrderId = order.Id,
                            TrackingNumber = shipmentModel.TrackingNumber,
                            ShippedDateUtc = shipmentModel.ShippedDateUTC,
                            AdminComment = shipmentModel.ShippingNotes,
                            TotalWeight = shipmentModel.TotalWeight,
                            CreatedOnUtc = DateTime.UtcNow
                        };
                        await shipmentService.InsertShipmentAsync(shipment);

                        // A new shipment covers every order item at its full ordered quantity.
                        var orderItems = await orderService.GetOrderItemsAsync(order.Id);
                        foreach (var orderItem in orderItems)
                        {
                            await shipmentService.InsertShipmentItemAsync(new Nop.Core.Domain.Shipping.ShipmentItem
                            {
                                ShipmentId = shipment.Id,
                                OrderItemId = orderItem.Id,
                                Quantity = orderItem.Quantity
                            });
                        }

                        sendEmail = true;
                    }

                    // The email and the ShipmentSent event follow only a new shipment or a change
                    // that set sendEmail. The event is published even when no email was queued.
                    if (sendEmail)
                    {
                        var queuedEmailIds = await workflowMessageService.SendShipmentSentCustomerNotificationAsync(shipment, order.CustomerLanguageId);
                        if (queuedEmailIds.Any())
                        {
                            var note = "\"Shipped\" email (to customer) has been queued. Queued email identifiers: " + string.Join(", ", queuedEmailIds) + ".";
                            await orderService.InsertOrderNoteAsync(new Nop.Core.Domain.Orders.OrderNote
                            {
                                OrderId = order.Id,
                                Note = note,
                                DisplayToCustomer = false,
                                CreatedOnUtc = DateTime.UtcNow
                            });
                            await orderService.UpdateOrderAsync(order);
                        }

                        await eventPublisher.PublishShipmentSentAsync(shipment);
                    }
                }
            }

            return Ok();
        }
        catch (Exception ex)
        {
            // Status and shipment changes saved before the failure are not undone here, and the
            // caller gets 500.
            await logger.ErrorAsync($"{Constants.LogErrorCodes.PREFIX} Error when marking order as shipped {Constants.LogErrorCodes.ORDER_SHIPMENT}", ex);
            return this.InternalServerError(ex);
        }
    }

    /// <summary>
    /// Cancels the order, then lowers stock for each order item that matches a request line.
    /// </summary>
    [HttpPut("[action]")]
    public async Task<IActionResult> Cancel(
        [FromBody] OrderCancelModel model,
        [FromServices] IOrderService orderService,
        [FromServices] IOrderProcessingService orderProcessingService,
        [FromServices] IProductService productService,
        [FromServices] IProductAttributeAxesParser productAttributeAxesParser,
        [FromServices] ILogger logger)
    {
        var order = await orderService.GetOrderByIdAsync(model.OrderId);
        if (order == null) return NotFound();

        // An order that cannot be cancelled still answers 200, with nothing changed.
        if (!orderProcessingService.CanCancelOrder(order)) return Ok();

        try
        {
            await orderProcessingService.CancelOrderAsync(order, true);

            var orderItems = await orderService.GetOrderItemsAsync(order.Id);
            if (orderItems != null)
            {
                foreach (var orderItem in orderItems)
                {
                    if (orderItem != null && model.Lines != null)
                    {
                        // The first line with the same product id wins. A line without axes
                        // matches any variant of that product; otherwise its axes must equal those
                        // parsed from the item's attributes. One line can match several items.
                        var orderLine = await model.Lines.FirstOrDefaultAwaitAsync(async line =>
                            line.ProductId == orderItem.ProductId
                            && (line.Axes == null || (await productAttributeAxesParser.ParseAxesAsync(orderItem.AttributesXml)).AxisEquals(line.Axes)));
                        if (orderLine != null)
                        {
                            var product = await productService.GetProductByIdAsync(orderItem.ProductId);
                            // Stock moves by the line quantity, not the ordered quantity. For
                            // example, a line of 2 against an item of 5 adjusts stock by -2.
                            await productService.AdjustInventoryAsync(product, -orderLine.Quantity, orderItem.AttributesXml,
                                $"{Constants.StockQuantityHistoryCodes.PREFIX} Order cancellation by API {Constants.StockQuantityHistoryCodes.ORDER_CANCEL}");
                        }
                    }
                }
            }

            return Ok();
        }
        catch (Exception ex)
        {
            // The order stays cancelled if a later stock adjustment fails.
            await logger.ErrorAsync($"{Constants.LogErrorCodes.PREFIX} Error when cancelling order {Constants.LogErrorCodes.ORDER_CANCEL}", ex);
            return this.InternalServerError(ex);
        }
    }
}
