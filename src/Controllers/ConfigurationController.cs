using System.Web;
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Services.Configuration;
using Nop.Services.Security;
using Nop.Web.Framework.Controllers;
using Nop.Web.Framework.Mvc.Filters;

namespace Nop.Plugin.TeldeRio.Controllers;

[AuthorizeAdmin(false)]
[Area("Admin")]
[Route("[area]/TeldeRio/[controller]")]
public class ConfigurationController : BasePluginController
{
    /// <summary>
    /// Answers both the bare controller route and the explicit .../Configure action route.
    /// </summary>
    [HttpGet]
    [HttpGet("[action]")]
    public async Task<IActionResult> Configure([FromServices] IPermissionService permissionService)
    {
        if (!await permissionService.AuthorizeAsync(StandardPermissionProvider.ManagePlugins))
            return AccessDeniedView();

        return View("~/Plugins/TeldeRio/Views/Configure.cshtml");
    }

    [HttpGet("[action]")]
    public async Task<IActionResult> Connect(
        [FromServices] IPermissionService permissionService,
        [FromServices] IWebHelper webHelper,
        [FromServices] ISettingService settingService,
        [FromQuery] string state = null)
    {
        if (!await permissionService.AuthorizeAsync(StandardPermissionProvider.ManagePlugins))
            return AccessDeniedView();

        var settings = await settingService.LoadSettingAsync<TeldeRioSettings>();
        var url = webHelper.GetStoreLocation();
        // An already stored token is reused, so repeated connects send the same token. A new GUID
        // is created only when none is stored.
        var token = !string.IsNullOrEmpty(settings.AuthenticationToken)
            ? settings.AuthenticationToken
            : Guid.NewGuid().ToString();

        // The new token is saved before redirecting, so later calls send the same value.
        if (string.IsNullOrEmpty(settings.AuthenticationToken))
        {
            settings.AuthenticationToken = token;
            await settingService.SaveSettingAsync(settings);
        }
        var baseUrl = "https://connect.example/connect";
        var uriBuilder = new UriBuilder(baseUrl);
        // ParseQueryString(string.Empty) gives an empty collection whose ToString URL-encodes the
        // values, so the store URL and token are escaped.
        var query = HttpUtility.ParseQueryString(string.Empty);

        query["url"] = url;
        query["token"] = token;
        // state is added only when supplied; otherwise the query carries just url and token.
        if (!string.IsNullOrEmpty(state))
        {
            query["state"] = state;
        }
        uriBuilder.Query = query.ToString();
        var redirectUrl = uriBuilder.ToString();

        return Redirect(redirectUrl);
    }
}
