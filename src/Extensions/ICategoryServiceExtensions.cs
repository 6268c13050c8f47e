using AutoMapper;
using Nop.Core.Domain.Catalog;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;

namespace Nop.Plugin.TeldeRio.Extensions;

public static class ICategoryServiceExtensions
{


    /// <summary>
    /// Builds a hierarchical tree of categories below the given parent category.
    /// </summary>
    /// <param name="categoryService">The category service used to load the categories.</param>
    /// <param name="rootId">The parent category ID to start building the tree from (0 for root level).</param>
    /// <param name="mapper">Converts a category into its view model.</param>
    /// <returns>A hierarchical sequence of CategoryViewModel objects.</returns>
    public static async IAsyncEnumerable<CategoryViewModel> GetTreeAsync(this ICategoryService categoryService, int rootId, Func<Category, CategoryViewModel> mapper)
    {
        ArgumentNullException.ThrowIfNull(categoryService, nameof(categoryService));

        var categories = await categoryService.GetAllCategoriesByParentCategoryIdAsync(rootId);
        // A null result yields an empty sequence.
        if (categories is not null)
        {
            foreach (var category in categories)
            {
                var categoryModel = mapper(category);

                // Each category issues its own child query, one level deeper per call. All
                // children are collected before their parent is yielded.
                var childCategories = await categoryService.GetTreeAsync(category.Id, mapper).ToListAsync();
                categoryModel.Children = childCategories;

                yield return categoryModel;
            }
        }
    }
}
