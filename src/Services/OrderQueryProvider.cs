using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Orders;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Orders;
using Nop.Data;
using Nop.Core.Domain.Payments;

namespace Nop.Plugin.TeldeRio.Services
{
    public class OrderQueryProvider : IOrderQueryProvider
    {
        private readonly IRepository<Order> orderRepository;
        private readonly IRepository<OrderNote> orderNoteRepository;
        private readonly IRepository<OrderItem> orderItemRepository;
        private readonly IRepository<Product> productRepository;

        public OrderQueryProvider(
            IRepository<Order> orderRepository,
            IRepository<OrderNote> orderNoteRepository,
            IRepository<OrderItem> orderItemRepository,
            IRepository<Product> productRepository)
        {
            this.orderRepository = orderRepository;
            this.orderNoteRepository = orderNoteRepository;
            this.orderItemRepository = orderItemRepository;
            this.productRepository = productRepository;
        }

        /// <summary>
        /// Builds a deferred query of order ids with their last change time: the newest note's
        /// CreatedOnUtc, or the order's own CreatedOnUtc when it has no notes. Null or empty
        /// filters are skipped, and the rest combine with AND.
        /// </summary>
        public IQueryable<OrderIdAndUpdateOnUtc> GetQuery(
            List<OrderStatusEnum> orderStatuses,
            List<OrderPaymentStatusEnum> paymentStatuses,
            bool? withoutAvailableForPreOrder,
            DateTime? createdOrModifiedFromUTC,
            DateTime? createdOrModifiedToUTC
        )
        {
            var query = orderRepository.Table;
            var orderNotes = orderNoteRepository.Table;
            var orderItems = orderItemRepository.Table;
            var products = productRepository.Table;

            if (createdOrModifiedFromUTC != null)
            {
                // An order passes this lower bound if it was created at or after it, or if its
                // newest note was.
                query = query.Where(order => createdOrModifiedFromUTC.Value <= order.CreatedOnUtc || createdOrModifiedFromUTC <= orderNotes.Where(note => note.OrderId == order.Id).Max(note => note.CreatedOnUtc));
            }

            if (createdOrModifiedToUTC != null)
            {
                // Mirrors the lower bound: a creation time or newest note at or before this time
                // is enough.
                query = query.Where(order => createdOrModifiedToUTC.Value >= order.CreatedOnUtc || createdOrModifiedToUTC >= orderNotes.Where(note => note.OrderId == order.Id).Max(note => note.CreatedOnUtc));
            }

            // Order status
            if (orderStatuses != null && orderStatuses.Count > 0)
            {
                // The entity stores status ids as ints, so the enum values are converted before
                // Contains.
                List<int> typedOrderStatuses = orderStatuses.Select(s => (int)s).ToList();
                query = query.Where(order => typedOrderStatuses.Contains(order.OrderStatusId));
            }

            // Payment status
            if (paymentStatuses != null && paymentStatuses.Count > 0)
            {
                List<int> typedPaymentStatuses = paymentStatuses.Select(s => (int)s).ToList();
                query = query.Where(order => typedPaymentStatuses.Contains(order.PaymentStatusId));
            }

            // WithoutAvailableForPreOrder
            if (withoutAvailableForPreOrder == true)
            {
                // Taken once so every product row is compared against the same instant.
                var utcNow = DateTime.UtcNow;
                 
                // Drops any order holding an item whose product is available for pre-order with no
                // start date, or with a start date at or after now.
                query = query.Where(order => !orderItems.Where(orderItem => orderItem.OrderId == order.Id).Any(orderLine => products.Where(product => product.Id == orderLine.ProductId).Any(product => product.AvailableForPreOrder && (!product.PreOrderAvailabilityStartDateTimeUtc.HasValue || product.PreOrderAvailabilityStartDateTimeUtc.Value >= utcNow))));
            }

            // Custom select
            var result = query.Select(s => new OrderIdAndUpdateOnUtc
            {
                Id = s.Id,
                UpdateOnUtc = orderNotes.Where(n => n.OrderId == s.Id).Any() ? orderNotes.Where(n => n.OrderId == s.Id).Max(n => n.CreatedOnUtc) : s.CreatedOnUtc
            });

            return result;
        }
    }

}
