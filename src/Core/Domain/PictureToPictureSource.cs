using Nop.Core;

namespace Nop.Plugin.TeldeRio.Core.Domain;

public class PictureToPictureSource : BaseEntity
{
    public int PictureId { get; set; }
    public int SourcePictureId { get; set; }
    /// <summary>
    /// Held as a plain int, while the service methods take PictureSourceTypeEnum.
    /// </summary>
    public int Type { get; set; }
}
