namespace Nop.Plugin.TeldeRio.Models;

/// <summary>
/// Numeric values are part of the contract with callers; do not renumber.
/// </summary>
public enum OrderStatusEnum
{
    Pending = 10,

    Processing = 20,

    Complete = 30,

    Cancelled = 40
}
