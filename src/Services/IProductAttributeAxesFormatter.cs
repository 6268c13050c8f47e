using Nop.Core.Domain.Catalog;
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

public interface IProductAttributeAxesFormatter
{
    /// <summary>
    /// Dictionaries are keyed by attribute name and by attribute id.
    /// </summary>
    Task<string> FormatAxesAsync(
        List<AxisModel> variationAxes,
        Dictionary<string, ProductAttribute> dctPasByName,
        Dictionary<int, ProductAttributeMapping> dctPamsByPaId
    );
}
