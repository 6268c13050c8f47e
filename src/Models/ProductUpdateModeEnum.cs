namespace Nop.Plugin.TeldeRio.Models;

public enum ProductUpdateModeEnum
{
    /// <summary>
    /// 0 is the default of an unset field, so an omitted mode reads as Unknown.
    /// </summary>
    Unknown = 0,

    Default = 1,

    Variations = 2
}
