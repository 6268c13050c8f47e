using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Shipping;
using Nop.Core.Domain.Tax;
using Nop.Plugin.TeldeRio.Attributes;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Extensions;
using Nop.Plugin.TeldeRio.Infrastructure;
using Nop.Plugin.TeldeRio.Models;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Catalog;
using Nop.Services.Logging;
using Nop.Services.Media;
using Nop.Services.Seo;
using Nop.Services.Shipping.Date;
using Nop.Web.Framework.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Nop.Plugin.TeldeRio.Controllers.Api
{
    /// <summary>
    /// Every action here runs behind TeldeRioAuthentication and is routed under
    /// telderio/product/{action}, except Remove.
    /// </summary>
    [TeldeRioAuthentication]
    [Route("telderio/[controller]")]
    public class ProductController : BasePluginController
    {
        /// <summary>
        /// Only TotalCount of a one-row page is used; the fetched product is discarded.
        /// </summary>
        [HttpGet("[action]")]
        public async Task<int> Count([FromServices] IProductService productService)
        {
            var products = await productService.SearchProductsAsync(0, 1);

            return products.TotalCount;
        }

        [HttpGet("[action]")]
        public async Task<IActionResult> Get(
            [FromQuery] int productId,
            [FromServices] IProductService productService,
            [FromServices] IMappingService mappingService)
        {
            var determinedProduct = await productService.GetProductByIdAsync(productId);

            if (determinedProduct == null)
            {
                return NotFound();
            }

            var result = mappingService.MapProduct(determinedProduct);

            return Ok(result);
        }

        [HttpGet("[action]")]
        public async Task<IActionResult> GetBySku(
            [FromQuery] string sku,
            [FromServices] IProductService productService,
            [FromServices] IMappingService mappingService)
        {
            var determinedProduct = await productService.GetProductBySkuAsync(sku);

            if (determinedProduct == null)
            {
                return NotFound();
            }

            var result = mappingService.MapProduct(determinedProduct);

            return Ok(result);
        }

        /// <summary>
        /// Paging is done by the service, so the Id sort below reorders only the products within
        /// the returned page.
        /// </summary>
        [HttpGet("[action]")]
        public async Task<IActionResult> All(
            [FromServices] IProductService productService,
            [FromServices] IMappingService mappingService,
            [FromQuery] int pageIndex = 0,
            [FromQuery] int pageSize = 100)
        {
            var products = await productService.SearchProductsAsync(pageIndex, pageSize);

            if (products?.Any() == true)
            {
                var results = products
                    .OrderBy(p => p.Id)
                    .Select(mappingService.MapProduct)
                    .ToList();

                return Ok(results);
            }

            return Ok(new List<ProductViewModel>());
        }

        [HttpGet("[action]")]
        public async Task<IActionResult> ByIds(
            [FromQuery] int[] id,
            [FromServices] IProductService productService,
            [FromServices] IMappingService mappingService)
        {
            // Ids with no product are left out, and results are sorted by Id rather than by
            // request order. When nothing is found, the answer is an empty array.
            var products = await productService.GetProductsByIdsAsync(id);

            if (products?.Any() == true)
            {
                var results = products
                    .OrderBy(p => p.Id)
                    .Select(mappingService.MapProduct)
                    .ToList();

                return Ok(results);
            }

            return Ok(new List<ProductViewModel>());
        }

        [HttpGet("[action]")]
        public async Task<IActionResult> BySKUs(
            [FromQuery] string[] sku,
            [FromServices] IProductService productService,
            [FromServices] IMappingService mappingService)
        {
            // SKUs with no product are left out, and results are sorted by Id, not by the order of
            // the SKUs sent.
            var products = await productService.GetProductsBySkuAsync(sku);

            if (products?.Any() == true)
            {
                var results = products
                    .OrderBy(p => p.Id)
                    .Select(mappingService.MapProduct)
                    .ToList();

                return Ok(results);
            }

            return Ok(new List<ProductViewModel>());
        }

        /// <summary>
        /// The route is the fixed segment delete, not the method name, so the URL is
        /// telderio/product/delete with the DELETE verb.
        /// </summary>
        [HttpDelete("delete")]
        public async Task<IActionResult> Remove(
            [FromQuery] int productId,
            [FromServices] IProductService productService)
        {
            var product = await productService.GetProductByIdAsync(productId);

            if (product == null) return NotFound();
            // A product already flagged Deleted answers 410 Gone instead of being deleted again.
            // Put applies the same rule.
            if (product.Deleted) return StatusCode(Microsoft.AspNetCore.Http.StatusCodes.Status410Gone);

            await productService.DeleteProductAsync(product);

            return Ok();
        }

        /// <summary>
        /// Partial update: a null field leaves the stored value. Blank Name, Description and SKU
        /// are ignored as well, so those fields cannot be cleared through this call.
        /// </summary>
        [HttpPut("[action]")]
        public async Task<IActionResult> Put(
            [FromBody] ProductUpdateModel model,
            [FromServices] IProductService productService,
            [FromServices] IDateRangeService dateRangeService,
            [FromServices] IProductShippingMethodsService productShippingMethodsService,
            [FromServices] IPictureService pictureService,
            [FromServices] IPictureSourceService pictureSourceService,
            [FromServices] IBackInStockSubscriptionService backInStockSubscriptionService,
            [FromServices] IUrlRecordService urlRecordService,
            [FromServices] IPictureDownloadService pictureDownloadService,
            [FromServices] IProductAttributeAxesService productAttributeAxesService,
            [FromServices] IProductSpecificationAttributesService productSpecificationAttributeService,
            [FromServices] IProductVariationsService productVariationService,
            [FromServices] IProductManufacturersService productManufacturersService,
            [FromServices] IProductCategoriesService productCategoriesService,
            [FromServices] IProductPicturesService productPicturesService,
            [FromServices] ILogger logger)
        {
            var product = await productService.GetProductByIdAsync(model.Id);

            if (product == null) return NotFound();
            if (product.Deleted) return StatusCode(Microsoft.AspNetCore.Http.StatusCodes.Status410Gone);

            try
            {
                // Read before any change, so the back-in-stock check below can see that stock went
                // from zero or less to above zero.
                var prevTotalStockQuantity = await productService.GetTotalStockQuantityAsync(product);

                #region Update Product
                if (product.Name != model.Name && !string.IsNullOrWhiteSpace(model.Name))
                {
                    product.Name = model.Name;
                }

                if (model.GTIN != null)
                {
                    if (product.Gtin != model.GTIN)
                    {
                        // GTIN is the one text field that can be cleared. Null leaves it alone,
                        // while blank or whitespace stores null.
                        if (string.IsNullOrWhiteSpace(model.GTIN))
                        {
                            product.Gtin = null;
                        }
                        else
                        {
                            product.Gtin = model.GTIN;
                        }
                    }
                }

                if (product.Price != model.Price && model.Price != null)
                {
                    product.Price = model.Price.Value;
                }

                if (product.FullDescription != model.Description && !string.IsNullOrWhiteSpace(model.Description))
                {
                    product.FullDescription = model.Description;
                }

                if (product.StockQuantity != model.Quantity && model.Quantity != null)
                {
                    var quantity = (int)model.Quantity;
                    // Signed difference for the history entry. For example, stock 5 updated to 8
                    // records +3 with a new level of 8.
                    var adjustment = quantity - product.StockQuantity;
                    product.StockQuantity = quantity;

                    // Products stocked by attributes keep quantity per combination, so no
                    // product-level history entry is written for them.
                    if (product.ManageInventoryMethod != ManageInventoryMethod.ManageStockByAttributes)
                    {
                        await productService.AddStockQuantityHistoryEntryAsync(product, adjustment, quantity, 0, $"{Constants.StockQuantityHistoryCodes.PREFIX} Product quantity updated by API {Constants.StockQuantityHistoryCodes.PRODUCT_UPDATE}");
                    }
                }

                // Neither null nor default(DateTime) changes the end date, so it cannot be removed
                // through this call.
                if (product.AvailableEndDateTimeUtc != model.Expiring && model.Expiring != null && model.Expiring != default)
                {
                    product.AvailableEndDateTimeUtc = model.Expiring;
                }

                if (product.Sku != model.SKU && !string.IsNullOrWhiteSpace(model.SKU))
                {
                    product.Sku = model.SKU;
                }

                if (model.ShippingOptions != null)
                {
                    var shippingOptions = model.ShippingOptions;

                    if (shippingOptions.IsShippingEnabled != null)
                    {
                        product.IsShipEnabled = (bool)shippingOptions.IsShippingEnabled;
                    }

                    // Checked after IsShippingEnabled is applied. When shipping ends up disabled,
                    // every other shipping field in the request is ignored.
                    if (product.IsShipEnabled)
                    {
                        if (shippingOptions.IsFreeShipping != null)
                        {
                            product.IsFreeShipping = (bool)shippingOptions.IsFreeShipping;
                        }

                        if (shippingOptions.IsShippedSeparately != null)
                        {
                            product.ShipSeparately = (bool)shippingOptions.IsShippedSeparately;
                        }

                        if (shippingOptions.AdditionalShippingCharge != null)
                        {
                            product.AdditionalShippingCharge = shippingOptions.AdditionalShippingCharge.Value;
                        }

                        if (shippingOptions.DeliveryDateId != null)
                        {
                            var deliveryDateId = (int)shippingOptions.DeliveryDateId;

                            // Zero clears the delivery date without a lookup. A nonzero id is
                            // applied only if that delivery date exists; otherwise the old value
                            // stays.
                            if (deliveryDateId == 0)
                            {
                                product.DeliveryDateId = deliveryDateId;
                            }
                            else
                            {
                                var deliveryDate = await dateRangeService.GetDeliveryDateByIdAsync(deliveryDateId);

                                if (deliveryDate != null)
                                {
                                    product.DeliveryDateId = deliveryDateId;
                                }
                            }
                        }

                        if (shippingOptions.Length != null)
                        {
                            product.Length = (decimal)shippingOptions.Length;
                        }

                        if (shippingOptions.Width != null)
                        {
                            product.Width = (decimal)shippingOptions.Width;
                        }

                        if (shippingOptions.Height != null)
                        {
                            product.Height = (decimal)shippingOptions.Height;
                        }

                        if (shippingOptions.Weight != null)
                        {
                            product.Weight = (decimal)shippingOptions.Weight;
                        }
                    }
                }

                if (model.AvailableForPreOrder != null)
                {
                    // Only 1 enables pre-order, and any other value disables it. The start date is
                    // read only when this flag is sent.
                    product.AvailableForPreOrder = model.AvailableForPreOrder == 1;

                    if (model.PreOrderAvailabilityStart != null)
                    {
                        product.PreOrderAvailabilityStartDateTimeUtc = model.PreOrderAvailabilityStart.Value;
                    }
                }

                if (model.PriceRRP != null)
                {
                    // A zero or negative RRP resets OldPrice to zero. Post instead leaves OldPrice
                    // unset in that case.
                    if (model.PriceRRP > decimal.Zero)
                    {
                        product.OldPrice = model.PriceRRP.Value;
                    }
                    else product.OldPrice = decimal.Zero;
                }

                // Stamped on every call, even when no field changed.
                product.UpdatedOnUtc = DateTime.UtcNow;
                #endregion

                await productService.UpdateProductAsync(product);

                #region Changes after product update

                // Send notification about availability product
                if (product.ManageInventoryMethod == ManageInventoryMethod.ManageStock &&
                    product.BackorderMode == BackorderMode.NoBackorders &&
                    product.AllowBackInStockSubscriptions &&
                    await productService.GetTotalStockQuantityAsync(product) > 0 &&
                    prevTotalStockQuantity <= 0 &&
                    product.Published &&
                    !product.Deleted)
                {
                    // Notifies only on the move to positive stock. For example, a previous total
                    // of 0 and a new total of 4 sends; a product that already had 2 in stock sends
                    // nothing.
                    await backInStockSubscriptionService.SendNotificationsToSubscribersAsync(product);
                }

                #endregion

                #region Sync Product models

                // The flag passed here is false; Post makes the same call with true.
                if (productShippingMethodsService != null) await productShippingMethodsService.SetProductShippingMethodsAsync(product.Id, false, model.ShippingOptions?.ShippingMethods);

                await productManufacturersService.ApplyManufacturersAsync(product.Id, model.Manufacturers, false);

                // A null result leaves the product's pictures as they are.
                var productPictureIds = await pictureService.SaveProductPicturesFromURLsAsync(model, pictureSourceService, pictureDownloadService);
                if (productPictureIds != null)
                {
                    await productPicturesService.SyncPicturesUpdateAsync(product.Id, productPictureIds);
                }

                // Each null collection below skips its sync, so an omitted list keeps the existing
                // links. A list that is sent, even an empty one, is passed on.
                if (model.CategoryIds != null)
                {
                    await productCategoriesService.SyncProductCategoriesAsync(product.Id, model.CategoryIds);
                }

                if (model.SpecificationAttributes != null)
                {
                    await productSpecificationAttributeService.SyncSpecificationAttributesUpdateAsync(product.Id, model.SpecificationAttributes);
                }

                if (model.VariationAxes != null)
                {
                    await productAttributeAxesService.UpdateVariationAxesAsync(product.Id, model.VariationAxes);
                }

                if (model.Variations != null)
                {
                    // Variations use the caller's UpdateMode here, while Post always uses Default.
                    await productVariationService.UpdateVariationsAsync(
                        product,
                        model.Variations.Cast<ProductVariationBaseEditModel>().ToList(),
                        model.UpdateMode,
                        $"{Constants.StockQuantityHistoryCodes.PREFIX} Product quantity updated by API {Constants.StockQuantityHistoryCodes.PRODUCT_UPDATE}");
                }
                #endregion

                // The slug is recomputed from the final name after every update, including updates
                // that did not touch the name.
                var seName = await urlRecordService.ValidateSeNameAsync(product, string.Empty, product.Name, false);
                await urlRecordService.SaveSlugAsync(product, seName, 0);

                return Ok();
            }
            catch (Exception ex)
            {
                // Work done before the failure, including the saved product fields, is not rolled
                // back here, and the caller gets 500.
                await logger.ErrorAsync($"{Constants.LogErrorCodes.PREFIX} Error when updating product {Constants.LogErrorCodes.PRODUCT_UPDATE}", ex);
                return this.InternalServerError(ex);
            }
        }

        /// <summary>
        /// Creates a simple product that is published and visible at once, then syncs related data.
        /// The response is the mapped product, including its new Id.
        /// </summary>
        [HttpPost("[action]")]
        public async Task<IActionResult> Post(
            [FromBody] ProductCreateModel model,
            [FromServices] TaxSettings taxSettings,
            [FromServices] IDateRangeService dateRangeService,
            [FromServices] IProductService productService,
            [FromServices] IProductShippingMethodsService productShippingMethodsService,
            [FromServices] IPictureService pictureService,
            [FromServices] IPictureSourceService pictureSourceService,
            [FromServices] IUrlRecordService urlRecordService,
            [FromServices] IPictureDownloadService pictureDownloadService,
            [FromServices] IProductAttributeAxesService productAttributeAxesService,
            [FromServices] IProductSpecificationAttributesService productSpecificationAttributeService,
            [FromServices] IProductVariationsService productVariationService,
            [FromServices] IProductManufacturersService productManufacturersService,
            [FromServices] IProductCategoriesService productCategoriesService,
            [FromServices] IProductPicturesService productPicturesService,
            [FromServices] IMappingService mappingService,
            [FromServices] ILogger logger)
        {
            try
            {
                var nowDateTime = DateTime.UtcNow;

                var quantity = model.Quantity ?? 0;

                var shippingOptions = model.ShippingOptions;

                // Any variation axis switches the product to stock by attributes, which also
                // suppresses the initial stock history entry.
                var inventoryMethod = model.VariationAxes?.Any() == true
                    ? ManageInventoryMethod.ManageStockByAttributes
                    : ManageInventoryMethod.ManageStock;

                // Only null or empty becomes null, so a whitespace-only GTIN is stored as sent,
                // unlike in Put.
                var gtin = !string.IsNullOrEmpty(model.GTIN) ? model.GTIN : null;

                // Fixed values applied to every product created here; none of them comes from the
                // request.
                const int productTemplateId = 1;
                const decimal maximumCustomerEnteredPrice = 1000; // Hardcode
                const int maximumDownloadableProductQuantity = 10; // Hardcode
                const int recurringCycleLength = 100; // Hardcode
                const int recurringTotalCycles = 10; // Hardcode
                const int rentalPriceLength = 1; // Hardcode
                const int lowStockAlertLevel = 1; // Hardcode
                const int orderMinimumQuantity = 1; // Hardcode
                const int orderMaximumQuantity = 10000; // Hardcode
                const bool unlimitedDownloads = true; // Hardcode

                // Missing price, quantity and shipping fields default to zero or false. Shipping
                // sub-fields are stored even when shipping is disabled, unlike in Put.
                var product = new Product()
                {
                    Sku = model.SKU,
                    Gtin = gtin,
                    Name = model.Name,
                    Price = model.Price ?? default,
                    FullDescription = model.Description,
                    StockQuantity = quantity,
                    AvailableEndDateTimeUtc = model.Expiring,
                    CreatedOnUtc = nowDateTime,
                    UpdatedOnUtc = nowDateTime,

                    IsShipEnabled = shippingOptions?.IsShippingEnabled ?? default,
                    IsFreeShipping = shippingOptions?.IsFreeShipping ?? default,
                    ShipSeparately = shippingOptions?.IsShippedSeparately ?? default,
                    AdditionalShippingCharge = shippingOptions?.AdditionalShippingCharge ?? default,
                    Length = shippingOptions?.Length ?? default,
                    Width = shippingOptions?.Width ?? default,
                    Height = shippingOptions?.Height ?? default,
                    Weight = shippingOptions?.Weight ?? default,

                    ProductTemplateId = productTemplateId,
                    ProductType = ProductType.SimpleProduct,
                    MaximumCustomerEnteredPrice = maximumCustomerEnteredPrice,
                    MaxNumberOfDownloads = maximumDownloadableProductQuantity,
                    RecurringCycleLength = recurringCycleLength,
                    RecurringTotalCycles = recurringTotalCycles,
                    RentalPriceLength = rentalPriceLength,
                    NotifyAdminForQuantityBelow = lowStockAlertLevel,
                    OrderMinimumQuantity = orderMinimumQuantity,
                    OrderMaximumQuantity = orderMaximumQuantity,
                    UnlimitedDownloads = unlimitedDownloads,

                    AllowCustomerReviews = false,
                    Published = true,
                    VisibleIndividually = true,
                    ManageInventoryMethod = inventoryMethod,
                    AllowAddingOnlyExistingAttributeCombinations = true,
                    DisplayStockAvailability = true,
                    TaxCategoryId = taxSettings.DefaultTaxCategoryId,
                    AllowBackInStockSubscriptions = true
                };

                #region Update Product Properties

                if (model.AvailableForPreOrder != null)
                {
                    product.AvailableForPreOrder = model.AvailableForPreOrder == 1;

                    if (model.PreOrderAvailabilityStart != null)
                    {
                        product.PreOrderAvailabilityStartDateTimeUtc = (DateTime)model.PreOrderAvailabilityStart;
                    }
                }

                if (model.PriceRRP != null)
                {
                    if (model.PriceRRP > decimal.Zero)
                    {
                        product.OldPrice = model.PriceRRP.Value;
                    }
                }

                if (model.ShippingOptions != null)
                {
                    if (model.ShippingOptions.DeliveryDateId != null)
                    {
                        var deliveryDateId = (int)model.ShippingOptions.DeliveryDateId;
                        // An unknown delivery date id is ignored, and the product keeps its
                        // default delivery date.
                        var deliveryDate = await dateRangeService.GetDeliveryDateByIdAsync(deliveryDateId);

                        if (deliveryDate != null)
                        {
                            product.DeliveryDateId = deliveryDateId;
                        }
                    }
                }

                #endregion

                // Inserted before the syncs below, because they all key on product.Id.
                await productService.InsertProductAsync(product);

                #region Update Product Properties After Insert

                if (inventoryMethod != ManageInventoryMethod.ManageStockByAttributes)
                {
                    // Starting from nothing, the adjustment equals the new level. For example, a
                    // quantity of 7 records +7 with a level of 7.
                    await productService.AddStockQuantityHistoryEntryAsync(product, quantity, quantity, 0, $"{Constants.StockQuantityHistoryCodes.PREFIX} Product quantity updated by API {Constants.StockQuantityHistoryCodes.PRODUCT_CREATION}");
                }

                #endregion

                #region Sync Product models

                if (productShippingMethodsService != null) await productShippingMethodsService.SetProductShippingMethodsAsync(product.Id, true, model.ShippingOptions?.ShippingMethods);

                await productManufacturersService.ApplyManufacturersAsync(product.Id, model.Manufacturers, true);

                var productPictureIds = await pictureService.SaveProductPicturesFromURLsAsync(model, pictureSourceService, pictureDownloadService);
                if (productPictureIds != null)
                {
                    await productPicturesService.SyncPicturesCreateAsync(product.Id, productPictureIds);
                }

                if (model.CategoryIds != null)
                {
                    await productCategoriesService.SyncProductCategoriesOnCreateAsync(product.Id, model.CategoryIds);
                }

                if (model.SpecificationAttributes != null)
                {
                    await productSpecificationAttributeService.SyncSpecificationAttributesCreateAsync(product.Id, model.SpecificationAttributes);
                }

                if (model.VariationAxes != null)
                {
                    await productAttributeAxesService.UpdateVariationAxesAsync(product.Id, model.VariationAxes);
                }

                if (model.Variations != null)
                {
                    await productVariationService.UpdateVariationsAsync(
                        product,
                        model.Variations.Cast<ProductVariationBaseEditModel>().ToList(),
                        ProductUpdateModeEnum.Default,
                        $"{Constants.StockQuantityHistoryCodes.PREFIX} Product quantity updated by API {Constants.StockQuantityHistoryCodes.PRODUCT_CREATION}");
                }
                #endregion

                #region Post Actions

                var seName = await urlRecordService.ValidateSeNameAsync(product, string.Empty, product.Name, false);
                await urlRecordService.SaveSlugAsync(product, seName, 0);

                #endregion

                return Ok(mappingService.MapProduct(product));
            }
            catch (Exception ex)
            {
                // A failure after insert leaves the product in place; the caller gets 500 and no
                // product data.
                await logger.ErrorAsync($"{Constants.LogErrorCodes.PREFIX} Error when creating product {Constants.LogErrorCodes.PRODUCT_CREATION}", ex);
                return this.InternalServerError(ex);
            }
        }
    }
}
