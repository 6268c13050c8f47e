using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Services;

public interface IProductAttributeAxesParser
{
    /// <summary>
    /// Reads variation axes from an attributes XML string.
    /// </summary>
    Task<List<AxisModel>> ParseAxesAsync(string attributesXml);
}
