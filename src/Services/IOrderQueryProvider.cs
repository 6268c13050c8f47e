using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

public interface IOrderQueryProvider
{
    /// <summary>
    /// Returns a query, so callers can add filtering or paging before it executes.
    /// </summary>
    IQueryable<OrderIdAndUpdateOnUtc> GetQuery(
        List<OrderStatusEnum> orderStatuses,
        List<OrderPaymentStatusEnum> paymentStatuses,
        bool? withoutAvailableForPreOrder,
        DateTime? createdOrModifiedFromUTC,
        DateTime? createdOrModifiedToUTC
    );
}
