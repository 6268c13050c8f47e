// Stand-in for nopCommerce 4.70 (Nop.Services.Orders, Nop.Services.Shipping, Nop.Services.Messages): orders, shipments and their emails.
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Messages;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Shipping;
using Nop.Core.Events;
using Nop.Data;
using Nop.Services.Catalog;

namespace Nop.Services.Orders
{
    public interface IOrderService
    {
        Task<Order> GetOrderByIdAsync(int orderId);
        Task<IList<Order>> GetOrdersByIdsAsync(int[] orderIds);
        Task<Order> GetOrderByOrderItemAsync(int orderItemId);
        Task UpdateOrderAsync(Order order);
        Task<IList<OrderItem>> GetOrderItemsAsync(int orderId);
        Task<IList<OrderNote>> GetOrderNotesByOrderIdAsync(int orderId, bool? displayToCustomer = null);
        Task InsertOrderNoteAsync(OrderNote orderNote);
    }

    public class OrderService(IRepository<Order> orderRepository, IRepository<OrderItem> orderItemRepository, IRepository<OrderNote> orderNoteRepository) : IOrderService
    {
        public Task<Order> GetOrderByIdAsync(int orderId) => orderRepository.GetByIdAsync(orderId);

        public Task<IList<Order>> GetOrdersByIdsAsync(int[] orderIds) =>
            orderRepository.GetAllAsync(query => query.Where(o => orderIds.Contains(o.Id) && !o.Deleted));

        public async Task<Order> GetOrderByOrderItemAsync(int orderItemId) =>
            await GetOrderByIdAsync((await orderItemRepository.GetByIdAsync(orderItemId))?.OrderId ?? 0);

        public Task UpdateOrderAsync(Order order) => orderRepository.UpdateAsync(order);

        public Task<IList<OrderItem>> GetOrderItemsAsync(int orderId) =>
            orderItemRepository.GetAllAsync(query => query.Where(oi => oi.OrderId == orderId).OrderBy(oi => oi.Id));

        public Task<IList<OrderNote>> GetOrderNotesByOrderIdAsync(int orderId, bool? displayToCustomer = null) =>
            orderNoteRepository.GetAllAsync(query => query
                .Where(n => n.OrderId == orderId && (displayToCustomer == null || n.DisplayToCustomer == displayToCustomer))
                .OrderBy(n => n.Id));

        public Task InsertOrderNoteAsync(OrderNote orderNote) => orderNoteRepository.InsertAsync(orderNote);
    }

    public interface IOrderProcessingService
    {
        bool CanCancelOrder(Order order);
        Task CancelOrderAsync(Order order, bool notifyCustomer);
    }

    /// <summary>Cancelling sets the order Cancelled, notes it and returns each item's quantity to stock.</summary>
    public class OrderProcessingService(IOrderService orderService, IProductService productService) : IOrderProcessingService
    {
        /// <summary>
        /// A null order gives false in this stub, whereas nopCommerce throws an
        /// ArgumentNullException.
        /// </summary>
        public bool CanCancelOrder(Order order) => order != null && order.OrderStatus != OrderStatus.Cancelled;

        /// <summary>
        /// notifyCustomer is ignored here. nopCommerce uses it to send the customer an
        /// order-cancelled notification when it sets the status. Its cancellation also returns
        /// reward points, cancels recurring payments and publishes an OrderCancelledEvent, and this
        /// stub does none of these.
        /// </summary>
        public async Task CancelOrderAsync(Order order, bool notifyCustomer)
        {
            if (!CanCancelOrder(order))
                throw new InvalidOperationException("Cannot do cancel for order.");

            order.OrderStatus = OrderStatus.Cancelled;
            await orderService.UpdateOrderAsync(order);
            await orderService.InsertOrderNoteAsync(new OrderNote
            {
                OrderId = order.Id,
                Note = "Order has been cancelled",
                DisplayToCustomer = false,
                CreatedOnUtc = DateTime.UtcNow
            });

            foreach (var orderItem in await orderService.GetOrderItemsAsync(order.Id))
            {
                var product = await productService.GetProductByIdAsync(orderItem.ProductId);
                if (product != null)
                    await productService.AdjustInventoryAsync(product, orderItem.Quantity, orderItem.AttributesXml,
                        $"The stock quantity has been increased by cancelling the order #{order.Id}");
            }
        }
    }
}

namespace Nop.Services.Shipping
{
    public interface IShipmentService
    {
        Task<IList<Shipment>> GetShipmentsByOrderIdAsync(int orderId);
        Task InsertShipmentAsync(Shipment shipment);
        Task UpdateShipmentAsync(Shipment shipment);
        Task<IList<ShipmentItem>> GetShipmentItemsByShipmentIdAsync(int shipmentId);
        Task InsertShipmentItemAsync(ShipmentItem shipmentItem);
    }

    public class ShipmentService(IRepository<Shipment> shipmentRepository, IRepository<ShipmentItem> shipmentItemRepository) : IShipmentService
    {
        public Task<IList<Shipment>> GetShipmentsByOrderIdAsync(int orderId) =>
            shipmentRepository.GetAllAsync(query => query.Where(s => s.OrderId == orderId).OrderBy(s => s.Id));

        public Task InsertShipmentAsync(Shipment shipment) => shipmentRepository.InsertAsync(shipment);

        public Task UpdateShipmentAsync(Shipment shipment) => shipmentRepository.UpdateAsync(shipment);

        public Task<IList<ShipmentItem>> GetShipmentItemsByShipmentIdAsync(int shipmentId) =>
            shipmentItemRepository.GetAllAsync(query => query.Where(si => si.ShipmentId == shipmentId).OrderBy(si => si.Id));

        public Task InsertShipmentItemAsync(ShipmentItem shipmentItem) => shipmentItemRepository.InsertAsync(shipmentItem);
    }

    public interface IShippingService
    {
        Task<IList<ShippingMethod>> GetAllShippingMethodsAsync();
    }

    public class ShippingService(IRepository<ShippingMethod> shippingMethodRepository) : IShippingService
    {
        public Task<IList<ShippingMethod>> GetAllShippingMethodsAsync() =>
            shippingMethodRepository.GetAllAsync(query => query.OrderBy(sm => sm.DisplayOrder).ThenBy(sm => sm.Id));
    }

    public static class EventPublisherExtensions
    {
        public static Task PublishShipmentSentAsync(this IEventPublisher eventPublisher, Shipment shipment) =>
            eventPublisher.PublishAsync(new ShipmentSentEvent(shipment));
    }
}

namespace Nop.Services.Shipping.Date
{
    public interface IDateRangeService
    {
        Task<IList<DeliveryDate>> GetAllDeliveryDatesAsync();
        Task<DeliveryDate> GetDeliveryDateByIdAsync(int deliveryDateId);
    }

    public class DateRangeService(IRepository<DeliveryDate> deliveryDateRepository) : IDateRangeService
    {
        public Task<IList<DeliveryDate>> GetAllDeliveryDatesAsync() =>
            deliveryDateRepository.GetAllAsync(query => query.OrderBy(d => d.DisplayOrder).ThenBy(d => d.Id));

        public Task<DeliveryDate> GetDeliveryDateByIdAsync(int deliveryDateId) => deliveryDateRepository.GetByIdAsync(deliveryDateId);
    }
}

namespace Nop.Services.Messages
{
    public interface IWorkflowMessageService
    {
        Task<IList<int>> SendShipmentSentCustomerNotificationAsync(Shipment shipment, int languageId);
    }

    /// <summary>Queues the emails; nothing sends them.</summary>
    public class WorkflowMessageService(IRepository<Order> orderRepository, IRepository<Customer> customerRepository, IRepository<QueuedEmail> queuedEmailRepository) : IWorkflowMessageService
    {
        /// <summary>
        /// languageId is ignored, and the subject and body are fixed text. nopCommerce builds them
        /// from the shipment-sent customer message template, localized for the given language, and
        /// returns an empty list when that template is not active.
        /// </summary>
        public async Task<IList<int>> SendShipmentSentCustomerNotificationAsync(Shipment shipment, int languageId)
        {
            var order = await orderRepository.GetByIdAsync(shipment.OrderId);
            var customer = await customerRepository.GetByIdAsync(order?.CustomerId);
            if (string.IsNullOrEmpty(customer?.Email))
                return new List<int>();

            var email = new QueuedEmail
            {
                To = customer.Email,
                Subject = $"Your order #{order.Id} has been shipped",
                Body = $"Tracking number: {shipment.TrackingNumber}",
                CreatedOnUtc = DateTime.UtcNow
            };
            await queuedEmailRepository.InsertAsync(email);

            return new List<int> { email.Id };
        }
    }
}
