using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Nop.Plugin.TeldeRio.Extensions;

public static class ControllerBaseExtensions
{
    /// <summary>
    /// Always answers a bare 500 with no body; the exception does not reach the client.
    /// </summary>
    public static IActionResult InternalServerError(this ControllerBase controller, Exception ex)
    {
        return controller.StatusCode(StatusCodes.Status500InternalServerError);
    }
}
