using Nop.Core;

namespace Nop.Plugin.TeldeRio.Domain;

/// <summary>
/// Links a picture URL to a stored picture by PictureId.
/// </summary>
public class ExternalPicture : BaseEntity
{
    public string Url { get; set; }
    public int PictureId { get; set; }
    public bool IsSupportTransform { get; set; }
}
