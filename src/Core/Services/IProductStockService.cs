namespace Nop.Plugin.TeldeRio.Core.Services;

public interface IProductStockService
{
    /// <summary>
    /// Returns an attribute id, not a stock quantity or status value.
    /// </summary>
    Task<int> GetStockStatusAttributeIdAsync();
}
