using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

public interface IProductSpecificationAttributesService
{
    /// <summary>
    /// Dictionary keys are ints, each mapped to that key's attribute values.
    /// </summary>
    Task SyncSpecificationAttributesUpdateAsync(
        int productId,
        Dictionary<int, IEnumerable<ProductSpecificationAttributeModel>> specificationAttributes);

    Task SyncSpecificationAttributesCreateAsync(
        int productId,
        Dictionary<int, IEnumerable<ProductSpecificationAttributeModel>> specificationAttributes);
}
