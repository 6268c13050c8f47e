using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using Nop.Plugin.TeldeRio.Infrastructure;
using Nop.Services.Configuration;

namespace Nop.Plugin.TeldeRio.Attributes;

/// <summary>
/// Gates every action it decorates on a "token" query-string value matching the stored plugin
/// setting.
/// </summary>
public class TeldeRioAuthenticationAttribute : ActionFilterAttribute
{
    private const string TOKEN = "token";

    public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        // Headers are added before the token check, so 401 responses carry the version headers
        // too.
        context.HttpContext.Response.Headers.Append("Nop-Version", "4.70");
        context.HttpContext.Response.Headers.Append("Plugin-Version", Constants.CURRENT_VERSION);

        if (context.HttpContext.Request.Query.TryGetValue(TOKEN, out var providedToken))
        {
            var settingService = context.HttpContext.RequestServices.GetRequiredService<ISettingService>();

            var settings = await settingService.LoadSettingAsync<TeldeRioSettings>();

            // StringValues equality compares every value, so a repeated token parameter never
            // matches one stored string.
            if (StringValues.Equals(providedToken, settings?.AuthenticationToken))
            {
                await next.Invoke();

                return;
            }
        }

        // Reached on a missing or wrong token; next is not invoked, so the action never runs.
        context.Result = new UnauthorizedResult();
    }
}
