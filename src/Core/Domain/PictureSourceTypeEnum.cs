namespace Nop.Plugin.TeldeRio.Core.Domain;

/// <summary>
/// The filter type for IPictureSourceService lookups; it declares no named values.
/// </summary>
public enum PictureSourceTypeEnum
{
}
