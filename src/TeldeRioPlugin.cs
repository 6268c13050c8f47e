using Nop.Core;
using Nop.Services.Common;
using Nop.Services.Plugins;

namespace Nop.Plugin.TeldeRio;

public class TeldeRioPlugin : BasePlugin, IMiscPlugin
{
    private readonly IWebHelper _webHelper;

    public TeldeRioPlugin(IWebHelper webHelper)
    {
        _webHelper = webHelper;
    }

    public override string GetConfigurationPageUrl()
    {
        // GetStoreLocation ends with a slash, so the Admin path is appended without one.
        return $"{_webHelper.GetStoreLocation()}Admin/TeldeRio/Configuration/Configure";
    }
}
