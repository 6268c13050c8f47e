// Stand-in for nopCommerce 4.70's admin area: the plugin list and plain pages where the plugin's redirects lead.
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Nop.Services.Configuration;
using Nop.Services.Plugins;
using Nop.Web.Controllers;
using Nop.Web.Framework;
using Nop.Web.Infrastructure;

namespace Nop.Web.Areas.Admin.Controllers;

[Area(AreaNames.ADMIN)]
public abstract class BaseAdminController : BaseController
{
}

public class PluginController(IReadOnlyList<PluginDescriptor> plugins, ISettingService settingService) : BaseAdminController
{
    /// <summary>
    /// Builds a plain HTML list of installed plugins with their Configure links, whereas
    /// nopCommerce renders its admin plugin grid view.
    /// </summary>
    public async Task<IActionResult> List()
    {
        var installed = ((await settingService.LoadSettingAsync<PluginsSettings>()).InstalledPlugins ?? string.Empty).Split(',');
        var items = plugins.Where(descriptor => installed.Contains(descriptor.SystemName)).Select(descriptor =>
        {
            var plugin = (IPlugin)ActivatorUtilities.CreateInstance(HttpContext.RequestServices, descriptor.PluginType);
            var url = WebUtility.HtmlEncode(plugin.GetConfigurationPageUrl());
            return $"<li>{WebUtility.HtmlEncode(descriptor.FriendlyName)} ({WebUtility.HtmlEncode(descriptor.SystemName)} {WebUtility.HtmlEncode(descriptor.Version)}) <a href=\"{url}\">Configure</a></li>";
        });

        return Page("Plugins", $"<ul>{string.Concat(items)}</ul>");
    }
}

public class ProductController : BaseAdminController
{
    public IActionResult Edit(int id) => Page($"Edit product {id}");
}

public class OrderController : BaseAdminController
{
    public IActionResult Edit(int id) => Page($"Edit order {id}");

    public IActionResult AddressEdit(int addressId, int orderId) => Page($"Edit address {addressId} of order {orderId}");
}

public class CustomerController : BaseAdminController
{
    public IActionResult Edit(int id) => Page($"Edit customer {id}");
}

public class SecurityController : BaseAdminController
{
    public IActionResult AccessDenied() => Page("Access denied");
}
