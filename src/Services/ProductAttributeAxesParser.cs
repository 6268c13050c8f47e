using System.Xml;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Parse request axes from attribute xml 
/// </summary>
public partial class ProductAttributeAxesParser : IProductAttributeAxesParser
{
    public ProductAttributeAxesParser(IProductAttributeService productAttributeService)
    {
        _productAttributeService = productAttributeService;
    }

    /// <summary>
    /// Parse attribute xml to axes
    /// </summary>
    /// <param name="attributesXml"></param>
    /// <returns>Axis list (Color, Size...)</returns>
    public async Task<List<AxisModel>?> ParseAxesAsync(string? attributesXml)
    {
        // Returns null, not an empty list, when the xml is null or empty or no attribute in it
        // resolves, so callers must handle null.
        List<AxisModel>? axisValues = null;
        if (!string.IsNullOrEmpty(attributesXml))
        {
            var xmlDoc = new XmlDocument();
            // LoadXml throws XmlException on malformed xml, and nothing in this method catches it.
            xmlDoc.LoadXml(attributesXml);

            // The path is relative to the document, so it matches only when the root element is
            // named Attributes.
            var nodeProductAttributes = xmlDoc.SelectNodes(@"Attributes/ProductAttribute");
            if (nodeProductAttributes != null)
            {
                foreach (XmlNode nodeProductAttribute in nodeProductAttributes)
                {
                    var sPamId = nodeProductAttribute.Attributes["ID"]?.Value;
                    if (sPamId != null &&
                        int.TryParse(sPamId, out var pamID))
                    {
                        // Attribute nodes whose ID is not a number, or whose mapping or attribute
                        // is not found, are skipped without error.
                        var pam = await _productAttributeService.GetProductAttributeMappingByIdAsync(pamID);
                        if (pam != null)
                        {
                            var pa = await _productAttributeService.GetProductAttributeByIdAsync(pam.ProductAttributeId);
                            if (pa != null)
                            {
                                var nodeProductAttributeValues =
                                    nodeProductAttribute.SelectNodes(@"ProductAttributeValue");
                                if (nodeProductAttributeValues != null)
                                {
                                    // An axis is added once its mapping and attribute resolve,
                                    // even if none of its values do; Values then stays null.
                                    axisValues ??= new List<AxisModel>();
                                    var model = new AxisModel
                                    {
                                        AxisId = pam.Id,
                                        Name = pa.Name
                                    };
                                    foreach (XmlNode nodeProductAttributeValue in nodeProductAttributeValues)
                                    {
                                        var sPavId = nodeProductAttributeValue.SelectSingleNode(@"Value")?.InnerText;
                                        if (sPavId != null &&
                                            int.TryParse(sPavId, out var pavId))
                                        {
                                            // The full value list of the mapping is loaded again
                                            // for each value node, and each value is matched by
                                            // id.
                                            var pamvs = await _productAttributeService.GetProductAttributeValuesAsync(pam.Id);
                                            var pav = pamvs.Where(x => x.Id == pavId).FirstOrDefault();
                                            if (pav != null)
                                            {
                                                model.Values ??= new List<AxisValueModel>();
                                                var modelValue = new AxisValueModel
                                                {
                                                    AxisValueId = pav.Id,
                                                    Value = pav.Name
                                                };
                                                model.Values.Add(modelValue);
                                            }
                                        }
                                    }

                                    axisValues.Add(model);
                                }
                            }
                        }
                    }
                }
            }
        }

        return axisValues;
    }
}
