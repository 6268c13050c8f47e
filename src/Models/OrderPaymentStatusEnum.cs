namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// Values are sent as numbers; keep them stable, including the 35 gap.
/// </summary>
public enum OrderPaymentStatusEnum
{
    Pending = 10,

    Authorized = 20,

    Paid = 30,

    PartiallyRefunded = 35,

    Refunded = 40,

    Voided = 50
}
