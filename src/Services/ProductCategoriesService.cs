using Nop.Core.Domain.Catalog;
using Nop.Services.Catalog;

namespace Nop.Plugin.TeldeRio.Services;

public class ProductCategoriesService(ICategoryService categoryService) : IProductCategoriesService
{
    private readonly ICategoryService _categoryService = categoryService;

    /// <summary>
    /// Makes the product's category mappings equal the given ids, with list order becoming
    /// DisplayOrder. Null changes nothing; an empty list removes every mapping.
    /// </summary>
    public async Task SyncProductCategoriesAsync(int productId, IEnumerable<int> categoryIds)
    {
        if (categoryIds is null)
            return;

        IList<Category> categories = await _categoryService.GetCategoriesByIdsAsync(categoryIds.ToArray());

        // Filter out the category IDs that are not valid
        var categoryIdsAsList = categoryIds.Where(categoryId => categories.Any(c => c.Id == categoryId)).ToList();
        // Retrieve existing product categories
        IList<ProductCategory> productCategories =
            await _categoryService.GetProductCategoriesByProductIdAsync(productId: productId, showHidden: true);

        // Determine which categories to update and which to delete
        List<int> existing = productCategories.Select(pc => pc.CategoryId).Intersect(categoryIdsAsList).ToList();
        // Every mapping whose category is not among the valid incoming ids is deleted.
        List<int>
            delete = productCategories.Where(pc => !existing.Contains(pc.CategoryId)).Select(pc => pc.Id).ToList();

        // Delete unused product categories
        foreach (var id in delete)
        {
            ProductCategory categoryToDelete = await _categoryService.GetProductCategoryByIdAsync(id);
            await _categoryService.DeleteProductCategoryAsync(categoryToDelete);
        }

        // Update existing product categories' positions
        foreach (ProductCategory productCategory in productCategories)
        {
            if (existing.Contains(productCategory.CategoryId))
            {
                // DisplayOrder is the position among valid ids only. For example, with [7, 99, 3]
                // and 99 unknown, 7 gets 0 and 3 gets 1. IndexOf uses the first occurrence of a
                // repeated id.
                productCategory.DisplayOrder = categoryIdsAsList.IndexOf(productCategory.CategoryId); // Update position
                await _categoryService.UpdateProductCategoryAsync(productCategory);
            }
        }

        // Add new incoming categories
        var add = categoryIdsAsList.Except(existing);

        // Except yields distinct ids, so a repeated incoming id is inserted only once.
        foreach (var id in add)
        {
            ProductCategory productCategory = new()
            {
                ProductId = productId,
                CategoryId = id,
                IsFeaturedProduct = false,
                DisplayOrder = categoryIdsAsList.IndexOf(id),
            };
            await _categoryService.InsertProductCategoryAsync(productCategory);
        }
    }
    
    /// <summary>
    /// Inserts the ids as given, without checking them against stored categories or existing
    /// mappings. DisplayOrder counts from 0 in input order, repeats included.
    /// </summary>
    public async Task SyncProductCategoriesOnCreateAsync(int productId, IEnumerable<int> categoryIds)
    {
        if (categoryIds is null)
            return;

        var productCategoryIndex = 0;
        foreach (var categoryId in categoryIds)
        {
            ProductCategory productCategory = new()
            {
                ProductId = productId,
                CategoryId = categoryId,
                IsFeaturedProduct = false,
                DisplayOrder = productCategoryIndex++
            };
            await _categoryService.InsertProductCategoryAsync(productCategory);
        }
    }
}
