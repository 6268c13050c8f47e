// Stand-in for nopCommerce 4.70 (Nop.Core): the base types that the TeldeRio plugin uses.
using LinqToDB.Mapping;
using Microsoft.AspNetCore.Http;

namespace Nop.Core
{
    public abstract partial class BaseEntity
    {
        [PrimaryKey, Identity]
        public int Id { get; set; }
    }

    /// <summary>An entity that has a URL slug.</summary>
    public interface ISlugSupported
    {
    }

    public interface IStoreContext
    {
    }

    /// <summary>
    /// Unlike nopCommerce's IPagedList, this has no TotalPages, HasPreviousPage or HasNextPage.
    /// </summary>
    public interface IPagedList<T> : IList<T>
    {
        int PageIndex { get; }
        int PageSize { get; }
        int TotalCount { get; }
    }

    public class PagedList<T> : List<T>, IPagedList<T>
    {
        public PagedList(IList<T> source, int pageIndex, int pageSize, int? totalCount = null)
        {
            pageSize = Math.Max(pageSize, 1);
            TotalCount = totalCount ?? source.Count;
            PageIndex = pageIndex;
            PageSize = pageSize;
            AddRange(totalCount != null ? source : source.Skip(pageIndex * pageSize).Take(pageSize));
        }

        public int PageIndex { get; }
        public int PageSize { get; }
        public int TotalCount { get; }
    }

    public interface IWebHelper
    {
        string GetStoreLocation(bool? useSsl = null);
        string GetStoreHost(bool useSsl);
        bool IsCurrentConnectionSecured();
        string GetCurrentRequestProtocol();
    }

    /// <summary>Takes the store's location from the current request.</summary>
    public class WebHelper(IHttpContextAccessor httpContextAccessor) : IWebHelper
    {
        private HttpRequest Request => httpContextAccessor.HttpContext?.Request;

        public string GetStoreLocation(bool? useSsl = null) => GetStoreHost(useSsl ?? IsCurrentConnectionSecured());

        public string GetStoreHost(bool useSsl) =>
            $"{(useSsl ? "https" : "http")}://{Request?.Host.Value ?? "localhost"}/";

        public bool IsCurrentConnectionSecured() => Request?.IsHttps ?? false;

        public string GetCurrentRequestProtocol() => IsCurrentConnectionSecured() ? "https" : "http";
    }
}

namespace Nop.Core.Configuration
{
    /// <summary>Settings that the setting service keeps as Setting rows.</summary>
    public interface ISettings
    {
    }
}
