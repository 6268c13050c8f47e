using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;
using System.ComponentModel.DataAnnotations;

namespace Nop.Plugin.TeldeRio.Models.ListStock;

public partial record CategoryViewModel : BaseNopModel
{
    [NopResourceDisplayName("Plugins.Misc.ListStock.Category.DisplayOrder")]
    public int DisplayOrder { get; set; }

    /// <summary>
    /// Validation rejects a missing name, and any name over 100 characters, before the model is
    /// used.
    /// </summary>
    [NopResourceDisplayName("Plugins.Misc.ListStock.Category.Name")]
    [Required(ErrorMessage = "Category name is required.")]
    [StringLength(100, ErrorMessage = "Category name cannot exceed 100 characters.")]
    public string Name { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Category.Description")]
    public string Description { get; set; }

    [NopResourceDisplayName("Plugins.Misc.ListStock.Category.ParentId")]
    public int ParentId { get; set; }

    /// <summary>
    /// Defaults to empty so leaf categories can be enumerated without a null check.
    /// </summary>
    public IEnumerable<CategoryViewModel> Children { get; set; } = Enumerable.Empty<CategoryViewModel>();
}
