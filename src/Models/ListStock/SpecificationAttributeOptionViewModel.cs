using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record SpecificationAttributeOptionViewModel : BaseNopEntityModel
{
    [NopResourceDisplayName("Plugins.Misc.ListStock.Category.DisplayOrder")]
    public int DisplayOrder { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.SpecificationAttributeOption.Name")]
    public string Name { get; set; }

    /// <summary>
    /// Id of the owning specification attribute, which the option belongs to.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.SpecificationAttributeOption.SpecificationAttribute")]
    public int SpecificationAttributeId { get; set; }
}
