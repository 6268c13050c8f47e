using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;
using Nop.Services.Localization;

namespace Nop.Plugin.TeldeRio.Services;

public partial class ProductAttributeAxesParser : IProductAttributeAxesParser
{
    /// <summary>
    /// Protected readonly: derived classes can read these, but they are assigned only in the
    /// constructor.
    /// </summary>
    protected readonly ILocalizationService _localizationService;
    protected readonly IProductAttributeParser _productAttributeParser;
    protected readonly IProductAttributeService _productAttributeService;

    #region ctor

    /// <summary>
    /// Arguments are stored without null checks.
    /// </summary>
    public ProductAttributeAxesParser(ILocalizationService localizationService,
        IProductAttributeParser productAttributeParser,
        IProductAttributeService productAttributeService)
    {
        _localizationService = localizationService;
        _productAttributeParser = productAttributeParser;
        _productAttributeService = productAttributeService;
    }

    #endregion ctor
}
