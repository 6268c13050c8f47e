// Stand-in for nopCommerce 4.70's public store: a product's page at its slug and the pictures that GetPictureUrlAsync links to.
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Media;
using Nop.Core.Domain.Seo;
using Nop.Data;
using Nop.Services.Catalog;
using Nop.Services.Media;

namespace Nop.Web.Controllers;

public abstract class BaseController : Controller
{
    protected IActionResult Page(string title, string body = null) =>
        Content($"<!DOCTYPE html><html><head><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1>{body}</body></html>", "text/html");
}

public class ProductController(IRepository<UrlRecord> urlRecordRepository, IProductService productService) : BaseController
{
    [HttpGet("{seName}")]
    public async Task<IActionResult> ProductDetails(string seName)
    {
        // Resolves the slug itself and returns 404 only for a missing or deleted product;
        // nopCommerce also hides unpublished products by default.
        var urlRecord = await urlRecordRepository.Table.FirstOrDefaultAsync(u => u.Slug == seName && u.EntityName == nameof(Product) && u.IsActive);
        var product = urlRecord == null ? null : await productService.GetProductByIdAsync(urlRecord.EntityId);

        return product == null || product.Deleted ? NotFound() : Page(product.Name);
    }
}

public class PictureController(IPictureService pictureService, IRepository<PictureBinary> pictureBinaryRepository) : BaseController
{
    /// <summary>The name starts with the picture's id, as GetPictureUrlAsync writes it.</summary>
    [HttpGet("images/thumbs/{name}.{extension}")]
    public async Task<IActionResult> Thumb(string name)
    {
        var picture = int.TryParse(name.Split('_')[0], out var pictureId) ? await pictureService.GetPictureByIdAsync(pictureId) : null;
        var binary = picture == null ? null : await pictureBinaryRepository.Table.FirstOrDefaultAsync(b => b.PictureId == picture.Id);

        return binary == null ? NotFound() : File(binary.BinaryData, picture.MimeType);
    }
}
