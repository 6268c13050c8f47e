using Nop.Core.Configuration;

namespace Nop.Plugin.TeldeRio;

public class TeldeRioSettings : ISettings
{
    /// <summary>
    /// Persisted through the ISettings mechanism and read back from the stored settings.
    /// </summary>
    public string AuthenticationToken { get; set; }
}
