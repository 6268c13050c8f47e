namespace Nop.Plugin.TeldeRio.Services;

public interface IProductCategoriesService
{
    /// <summary>
    /// Separate create and update entry points allow different handling of existing links.
    /// </summary>
    Task SyncProductCategoriesAsync(
        int productId,
        IEnumerable<int> categoryIds);

    Task SyncProductCategoriesOnCreateAsync(
        int productId,
        IEnumerable<int> categoryIds);
}
