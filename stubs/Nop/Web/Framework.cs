// Stand-in for nopCommerce 4.70 (Nop.Web.Framework and Nop.Web): controller bases, filters, models and URL helpers.
using System.ComponentModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Nop.Core;
using Nop.Web.Framework;
using Nop.Web.Framework.Controllers;

namespace Nop.Web.Framework
{
    public static class AreaNames
    {
        public const string ADMIN = "Admin";
    }
}

namespace Nop.Web.Framework.Controllers
{
    public abstract class BaseController : Controller
    {
    }

    public abstract class BasePluginController : BaseController
    {
        protected virtual IActionResult AccessDeniedView() =>
            RedirectToAction("AccessDenied", "Security", new { pageUrl = Request.Path.Value, area = AreaNames.ADMIN });
    }
}

namespace Nop.Web.Controllers
{
    public abstract class BasePublicController : BaseController
    {
        protected virtual IActionResult InvokeHttp404()
        {
            Response.StatusCode = StatusCodes.Status404NotFound;
            return new EmptyResult();
        }
    }
}

namespace Nop.Web.Framework.Mvc.Filters
{
    /// <summary>Sign-in is not rebuilt: every request is the store's one admin, so this filter lets each through.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AuthorizeAdminAttribute(bool ignore = false) : Attribute
    {
        public bool IgnoreFilter { get; } = ignore;
    }
}

namespace Nop.Web.Framework.Models
{
    public partial record BaseNopModel;

    public partial record BaseNopEntityModel : BaseNopModel
    {
        public virtual int Id { get; set; }
    }
}

namespace Nop.Web.Framework.Mvc.ModelBinding
{
    /// <summary>
    /// In this stub the display name is the resource key itself, unlike nopCommerce, which looks
    /// the key up as a locale resource.
    /// </summary>
    public sealed class NopResourceDisplayNameAttribute(string resourceKey) : DisplayNameAttribute(resourceKey);
}

namespace Nop.Web.Framework.Mvc.Routing
{
    public interface INopUrlHelper
    {
        Task<string> RouteGenericUrlAsync<TEntity>(object values, string protocol = null) where TEntity : BaseEntity, ISlugSupported;
    }

    /// <summary>An entity's public URL is its slug at the store's root.</summary>
    public class NopUrlHelper(IHttpContextAccessor httpContextAccessor) : INopUrlHelper
    {
        public Task<string> RouteGenericUrlAsync<TEntity>(object values, string protocol = null) where TEntity : BaseEntity, ISlugSupported
        {
            var url = $"/{new RouteValueDictionary(values)["SeName"]}";
            return Task.FromResult(string.IsNullOrEmpty(protocol) ? url : $"{protocol}://{httpContextAccessor.HttpContext?.Request.Host.Value}{url}");
        }
    }
}
