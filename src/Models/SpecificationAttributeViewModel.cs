using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;
using System.ComponentModel.DataAnnotations;

namespace Nop.Plugin.TeldeRio.Models;

public partial record SpecificationAttributeViewModel : BaseNopModel
{
    [NopResourceDisplayName("Plugins.Misc.ListStock.Category.DisplayOrder")]
    public int DisplayOrder { get; set; }

    /// <summary>
    /// Null, empty or over 100 characters fails validation.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.SpecificationAttribute.Name")]
    [Required(ErrorMessage = "Attribute name is required.")]
    [StringLength(100, ErrorMessage = "Attribute name cannot exceed 100 characters.")]
    public string Name { get; set; }

    /// <summary>
    /// Not initialized, so this stays null until the binder or caller sets it.
    /// </summary>
    public List<SpecificationAttributeOptionViewModel> SpecificationAttributeOptions { get; set; }
}
