using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;
using Nop.Core.Domain.Catalog;
namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Reads and rewrites a product's attribute mappings as axes, where an axis is matched by its
/// attribute name.
/// </summary>
public class ProductAttributeAxesService(IProductAttributeService productAttributeService) : IProductAttributeAxesService
{
    private readonly IProductAttributeService _productAttributeService = productAttributeService;

    public async Task<List<AxisModel>> GetVariationAxesAsync(int productId)
    {
        IList<ProductAttributeMapping> mappings =
            await _productAttributeService.GetProductAttributeMappingsByProductIdAsync(productId);

        // Returns null for a null or empty mapping list, even though the return type is not marked
        // nullable.
        if (!mappings?.Any() ?? true)
            return null;

        // SelectAwait awaits each mapping in turn, so the axes keep the order of the mappings.
        return await mappings.SelectAwait(async pam =>
        {
            ProductAttribute pa = await _productAttributeService.GetProductAttributeByIdAsync(pam.ProductAttributeId);
            IList<ProductAttributeValue> values =
                await _productAttributeService.GetProductAttributeValuesAsync(pam.Id);

            AxisModel axis = new()
            {
                AxisId = pam.Id,
                Name = pa.Name,
                Values = values.Select(value => new AxisValueModel()
                {
                    AxisValueId = value.Id,
                    Value = value.Name,
                }).ToList()
            };
            return axis;
        }).ToListAsync();
    }

    /// <summary>
    /// Null input leaves the product unchanged. Otherwise mapped axes whose names are missing from
    /// the input are deleted, and each listed axis is created or has its values synced.
    /// </summary>
    public async Task UpdateVariationAxesAsync(int productId, List<AxisModel> variationAxes)
    {
        if (variationAxes is null)
            return;

        // Get all variation axes names in new json
        var vaNames = variationAxes.Select(va => va.Name);
        // Prepare variation axes dictionary helpers

        IList<ProductAttributeMapping> pams = await _productAttributeService.GetProductAttributeMappingsByProductIdAsync(productId);

        // ToDictionary throws ArgumentException if two mappings of the product use the same
        // attribute.
        Dictionary<int, ProductAttributeMapping> dctPamsByPaId = pams?.ToList()?.ToDictionary(pam => pam.ProductAttributeId, pam => pam);

        var dctPaByPaId = pams is not null ? await pams.ToDictionaryAwaitAsync(pam => new ValueTask<int>(pam.ProductAttributeId),
            async pam => await _productAttributeService.GetProductAttributeByIdAsync(pam.ProductAttributeId))
            : null;

        // Attributes with the same name collapse to the first one, so an axis name resolves to a
        // single mapping.
        var dctPasByName = dctPaByPaId.GroupBy(pa => pa.Value.Name)
            .ToDictionary(g => g.Key, g => g.FirstOrDefault().Value);

        // check for anything to deletion
        // PAMs to delation

        var pamsRemove = pams.Where(pam => !vaNames.Contains(dctPaByPaId[pam.ProductAttributeId].Name)).ToList();
        
        // Deletion runs before the create/update pass. The deleted mappings stay in pams, so they
        // still count when the next DisplayOrder is computed.
        await pamsRemove.ToAsyncEnumerable()
            .ForEachAwaitAsync(async pam => await _productAttributeService.DeleteProductAttributeMappingAsync(pam));

        // time to CUD
        await variationAxes.ToAsyncEnumerable()
            .ForEachAwaitAsync(async va =>
        {
            ProductAttribute pa = null;
            ProductAttributeMapping pam = null;
            IList<ProductAttributeValue> pavs = null;

            // Only attributes already mapped on this product are found here; any other name takes
            // the creation branch below.
            if (dctPasByName.ContainsKey(va.Name))
            {
                pa = dctPasByName[va.Name];
                pam = dctPamsByPaId[pa.Id];
                pavs = await _productAttributeService.GetProductAttributeValuesAsync(pam.Id);
            }

            // The store-wide lookup is by exact name, so an attribute that exists but is not
            // mapped yet is reused rather than duplicated.
            if (pa is null)
            {
                // Create new axis, or use the store's attribute of that name
                pa = (await _productAttributeService.GetAllProductAttributesAsync()).FirstOrDefault(x => x.Name == va.Name) ?? new ProductAttribute()
                {
                    Name = va.Name,
                };
                
                // Id 0 means the attribute is not stored yet. Inserting it gives it the Id that
                // the mapping below needs.
                if (pa.Id == 0)
                    await _productAttributeService.InsertProductAttributeAsync(pa);


                // A new mapping goes after the highest existing order. For example, orders 1 and 3
                // give 4, and no mappings give 1.
                pam = new ProductAttributeMapping()
                {
                    ProductAttributeId = pa.Id,
                    DisplayOrder = pams.Any() ? pams.Max(x => x.DisplayOrder) + 1 : 1,
                    AttributeControlTypeId = (int)AttributeControlType.DropdownList,
                    ProductId = productId,
                };
                await _productAttributeService.InsertProductAttributeMappingAsync(pam);
                // Adding the mapping to pams makes the next new axis in this call get a higher
                // DisplayOrder.
                pams.Add(pam);
                
                pavs = new List<ProductAttributeValue>();
            }

            await va.Values.ToAsyncEnumerable().ForEachAwaitAsync(async vav =>
            {
                // Values are matched by exact name. An unmatched name becomes a new value placed
                // after the current highest DisplayOrder.
                var pav = pavs.FirstOrDefault(x => x.Name == vav.Value);
                if (pav is null)
                {
                    // Create new value
                    pav = new ProductAttributeValue()
                    {
                        ProductAttributeMappingId = pam.Id,
                        DisplayOrder =
                            pavs.Any() ? pavs.Max(x => x.DisplayOrder) + 1 : 1,
                        Name = vav.Value,
                    };
                    await _productAttributeService.InsertProductAttributeValueAsync(pav);
                    // The new value is added to pavs so later names in this axis see it. A
                    // repeated name therefore creates only one value, and the delete step below
                    // keeps it.
                    pavs.Add(pav);
                }

            });

            // Delete values that the axis no longer has
            foreach (var pav in pavs.Where(x => !va.Values.Any(vav => vav.Value == x.Name)).ToList())
                await _productAttributeService.DeleteProductAttributeValueAsync(pav);
        });
    }
}
