using Microsoft.AspNetCore.Mvc;
using Nop.Plugin.TeldeRio.Attributes;
using Nop.Web.Framework.Controllers;

namespace Nop.Plugin.TeldeRio.Controllers.Api;

[TeldeRioAuthentication]
[Route("telderio/[controller]")]
public class TimeController : BasePluginController
{
    /// <summary>
    /// Server clock in UTC; the Utc kind serializes with a Z suffix.
    /// </summary>
    [HttpGet("[action]")]
    public DateTime Now()
    {
        return DateTime.UtcNow;
    }
}
