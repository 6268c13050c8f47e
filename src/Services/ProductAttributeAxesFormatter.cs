using System.Xml.Linq;
using Nop.Core.Domain.Catalog;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Format request axes to attribute xml 
/// </summary>
public class ProductAttributeAxesFormatter : IProductAttributeAxesFormatter
{
    private readonly IProductAttributeService _productAttributeService;

    public ProductAttributeAxesFormatter(IProductAttributeService productAttributeService)
    {
        _productAttributeService = productAttributeService;
    }

    /// <summary>
    /// Format axes to attribute xml
    /// </summary>
    /// <param name="variationAxes">Axis list (Color, Size...)</param>
    /// <param name="dctPasByName">Product Attribute list, keyed by attribute name</param>
    /// <param name="dctPamsByPaId">Product Attribute Mapping list, keyed by attribute id</param>
    /// <returns>Attribute xml</returns>
    public async Task<string?> FormatAxesAsync(
        List<AxisModel> variationAxes,
        Dictionary<string, ProductAttribute?> dctPasByName,
        Dictionary<int, ProductAttributeMapping?> dctPamsByPaId
    )
    {
        string? attributesXml = null;

        // A null or empty axis list returns null instead of XML.
        if (variationAxes?.Any() == true)
        {
            var attrs =
                await variationAxes
                    .SelectAwait(async va =>
                    {
                        XElement? xePAs = null;
                        // Axes whose name is unknown or mapped to null are skipped.
                        var pa = dctPasByName.ContainsKey(va.Name) ? dctPasByName[va.Name] : null;
                        if (pa != null)
                        {
                            var pam = dctPamsByPaId.ContainsKey(pa.Id) ? dctPamsByPaId[pa.Id] : null;
                            if (pam != null)
                            {
                                var pavs = await _productAttributeService.GetProductAttributeValuesAsync(pam.Id);
                                // Only the first value of each axis is used. An axis with no
                                // values yields null, which matches no value name and so gives 0.
                                var vav = va.Values.FirstOrDefault()?.Value;
                                var pav = pavs.FirstOrDefault(x => x.Name == vav);
                                // A value name with no match still emits an element, with Value 0
                                // rather than a value id.
                                xePAs = new XElement(
                                    "ProductAttribute",
                                    new XAttribute("ID", pam.Id),
                                    new XElement("ProductAttributeValue", new XElement("Value", pav?.Id ?? 0))
                                );
                            }
                        }

                        return xePAs;
                    })
                    .ToListAsync();

            // Skipped axes are dropped, so if none match the result is an empty Attributes
            // element, not null.
            var xml = new XElement("Attributes", attrs.Where(x => x != null));
            attributesXml = xml.ToString(SaveOptions.DisableFormatting);
        }

        return attributesXml;
    }
}
