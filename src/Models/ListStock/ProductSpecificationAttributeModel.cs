using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record ProductSpecificationAttributeModel : BaseNopEntityModel
{
    [NopResourceDisplayName("Plugins.Misc.ListStock.String.DisplayOrder")]
    public int DisplayOrder { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.String.Value")]
    public string Value { get; set; }

    /// <summary>
    /// Links the value to its specification attribute option. Without a display name it gets no
    /// label.
    /// </summary>
    public int SpecificationAttributeOptionId { get; set; }
}
