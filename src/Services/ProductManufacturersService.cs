using Nop.Core.Domain.Catalog;
using Nop.Services.Catalog;

namespace Nop.Plugin.TeldeRio.Services;

public class ProductManufacturersService(IManufacturerService manufacturerService) : IProductManufacturersService
{
    private readonly IManufacturerService _manufacturerService = manufacturerService;

    /// <summary>
    /// Manufacturers are given by name. Null changes nothing; an empty list removes all mappings
    /// unless the product is being created.
    /// </summary>
    public async Task ApplyManufacturersAsync(int productId, IEnumerable<string> manufacturers, bool creation)
    {
        if (manufacturers is null)
            return;

        // Now set the manufacturer
        IList<ProductManufacturer> pms = await _manufacturerService.GetProductManufacturersByProductIdAsync(productId, showHidden: true);

        // ToDictionary throws ArgumentException if the product has two mappings to the same
        // manufacturer.
        Dictionary<int, ProductManufacturer> dctPms = pms.ToDictionary(x => x.ManufacturerId, x => x);

        if (manufacturers.Any())
        {
            HashSet<int> hsPmsAssigned = [];

            foreach (string name in manufacturers)
            {
                // The name passed to the service narrows the candidates, and the case-insensitive
                // exact match picks among them. If nothing matches, a published manufacturer is
                // created.
                var m = (await _manufacturerService.GetAllManufacturersAsync(name))?.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

                if (m is null)
                {
                    // no manufacturer -> create one
                    m = new Manufacturer { Name = name, Published = true };
                    await _manufacturerService.InsertManufacturerAsync(m);
                }

                if (!dctPms.TryGetValue(m.Id, out ProductManufacturer pm))
                {
                    // no manufacturer assigned => create it
                    pm = new ProductManufacturer
                    {
                        ProductId = productId,
                        ManufacturerId = m.Id,
                        IsFeaturedProduct = false,
                        DisplayOrder = 100
                    };
                    // Every new mapping gets DisplayOrder 100, whatever its position in the input.
                    await _manufacturerService.InsertProductManufacturerAsync(pm);
                    // Recording the mapping stops a repeated name from inserting a second mapping
                    // to the same manufacturer.
                    dctPms[m.Id] = pm;
                }

                // tidy up
                hsPmsAssigned.Add(m.Id);
            }

            // PMS remove
            foreach (ProductManufacturer pm in pms)
            {
                // pms was loaded before the loop, so only mappings that existed beforehand and are
                // not listed are deleted.
                if (hsPmsAssigned.Contains(pm.ManufacturerId))
                    continue;
                await _manufacturerService.DeleteProductManufacturerAsync(pm);
            }
        }
        else
        {
            // On creation an empty list means there is nothing to remove.
            if (creation)
                return;

            // Remove all manufacturers
            foreach (ProductManufacturer pm in pms)
            {
                await _manufacturerService.DeleteProductManufacturerAsync(pm);
            }
        }
    }
}
