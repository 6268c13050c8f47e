namespace Nop.Plugin.TeldeRio.Services;

public interface IProductManufacturersService
{
    /// <summary>
    /// The creation flag distinguishes a new product from an update.
    /// </summary>
    Task ApplyManufacturersAsync(int productId, IEnumerable<string> manufacturers, bool creation);
}
