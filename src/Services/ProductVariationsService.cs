using System;
using System.Threading.Tasks;
using Nop.Core.Domain.Catalog;
using Nop.Plugin.TeldeRio.Extensions;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;
using Nop.Services.Media;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Core.Domain;
using Nop.Services.Logging;
using Nop.Core.Domain.Customers;
using System.Linq;
using System.Collections.Generic;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Syncs a product's attribute combinations with incoming variation models. It handles matching,
/// deletion, insert or update, stock history and the combination picture.
/// </summary>
public class ProductVariationsService(
    IProductService productService,
    IProductAttributeService productAttributeService,
    IProductAttributeAxesParser productAttributeAxesParser,
    IProductAttributeAxesFormatter productAttributeAxesFormatter,
    IPictureService pictureService,
    IPictureSourceService pictureSourceService,
    IPictureDownloadService pictureDownloadService,
    ILogger logger) : IProductVariationsService
{
    /// <summary>
    /// Null variations change nothing. In Default mode, combinations without a matching model are
    /// removed; in Variations mode, only those flagged for deletion are.
    /// </summary>
    public async Task UpdateVariationsAsync(Product product, List<ProductVariationBaseEditModel>? variations, ProductUpdateModeEnum updateMode, string stockQuantityHistoryMessage)
    {
        // A price equal to this value clears the combination's overridden price.
        const int DefaultPacPrice = -1;

        ArgumentNullException.ThrowIfNull(product);
        
        // no variations array passed
        if (variations is null)
            return;

        Dictionary<int, ProductAttributeMapping>? dctPamByPaId = null;
            
        // -------------------- map product attributes
        // map product attribute values into dictionary where keys are pa ids
        Dictionary<int, ProductAttribute>? dctPaByPaId = null;
        // Each step logs a label naming the step and rethrows the same exception, so the log shows
        // which stage failed.
        try
        {
            IList<ProductAttributeMapping>? pams = await productAttributeService.GetProductAttributeMappingsByProductIdAsync(product.Id);
            if (pams is not null)
            {
                // Both dictionaries are keyed by attribute id and throw on a duplicate key; each
                // mapping is reloaded by its id.
                dctPamByPaId = await pams
                    .ToDictionaryAwaitAsync(
                        async pam => pam.ProductAttributeId,
                        async pam => await productAttributeService.GetProductAttributeMappingByIdAsync(pam.Id));
                dctPaByPaId = await pams
                    .ToDictionaryAwaitAsync(
                        async pam => pam.ProductAttributeId,
                        async pam => await productAttributeService.GetProductAttributeByIdAsync(pam.ProductAttributeId));
            }
        }
        catch (Exception ex)
        {
            await logger.ErrorAsync("pams&dctPamByPaId&dctPaByPaId", ex, null);
            throw;
        }
        
        Dictionary<string, ProductAttribute>? dctPasByName = null;
        IList<ProductAttributeCombination>? pacs = null;
        Dictionary<int, ProductAttributeCombination>? dctPacByPacId = null;
        // pac model axes
        Dictionary<int, List<AxisModel>>? dctPacAxesByPacId = null;
        // Attribute names map to the first attribute of that name; the formatter uses this to turn
        // axis names into attribute xml.
        try
        {
            // dictionary of existing product product attributes
            dctPasByName = dctPaByPaId
                .GroupBy(pa => pa.Value.Name)
                .ToDictionary(g => g.Key, g => g.FirstOrDefault().Value);

            // map product attribute combinations into dictionary where keys are pac ids and values are pacs
            pacs = await productAttributeService.GetAllProductAttributeCombinationsAsync(product.Id);
            if (pacs is not null)
            {
                dctPacByPacId = pacs.ToDictionary(pac => pac.Id, pac => pac);

                // parse pac axes
                dctPacAxesByPacId = await pacs
                    .ToDictionaryAwaitAsync(
                        async pac => pac.Id,
                        async pac => await productAttributeAxesParser.ParseAxesAsync(pac.AttributesXml));
            }
        }
        catch (Exception ex)
        {
            await logger.ErrorAsync("dctPasByName&pacs&dctPacByPacId&dctPacAxesByPacId", ex, null);
            throw;
        }
        
        // -------------------- fix variaton collection
        // limited mode will not allow to change attributes

        List<ProductAttributeCombination> pacsRemove = [];
        try
        {
            // assign new pacs id in case of creation; pac id is 0 then; new pacs are referenced by v.Axes
            pacs.ToList().ForEach(pac =>
            {
                // look for a model that corresponds to the pac by id or by comparing axes in the model to the pac's axes
                List<AxisModel> pacAxes = dctPacAxesByPacId[pac.Id];
                // A model matches by id or by equal axes, and the first model in list order wins.
                ProductVariationBaseEditModel? v = variations
                    .Where(v => v.Id == pac.Id || AxisModelExtensions.AxisEquals(v.Axes, pacAxes))
                    .FirstOrDefault();
                
                // Update modes other than Default and Variations remove nothing.
                if (updateMode is ProductUpdateModeEnum.Default)
                {
                    if (v is null || v.DeleteVariation is true)
                        pacsRemove.Add(pac);
                }
                else if (updateMode is ProductUpdateModeEnum.Variations)
                {
                    if (v is not null && v.DeleteVariation is true)
                        pacsRemove.Add(pac);
                }
                
                // Writing the combination id into the model makes the sync loop below treat it as
                // existing. If several combinations match one model, the last one's id remains.
                if (v is not null)
                    v.Id = pac.Id;
            });
        }
        catch (Exception ex)
        {
            await logger.ErrorAsync("Assign Id and collect pacsRemove", ex, null);
            throw;
        }
        
        try
        {
            // remove pacs; it has to go after in order to keep v.Ids
            await pacsRemove.ToAsyncEnumerable().ForEachAwaitAsync(async pac =>
            {
                // Dropping the id from the dictionaries means a model still carrying it gets a new
                // combination below, not the deleted one.
                dctPacAxesByPacId.Remove(pac.Id);
                dctPacByPacId.Remove(pac.Id);
                await productAttributeService.DeleteProductAttributeCombinationAsync(pac);
            });
        }
        catch (Exception ex)
        {
            await logger.ErrorAsync("Remove pacs", ex, null);
            throw;
        }
        
        // -------------------- make sure variation are synchronized
        foreach (ProductVariationBaseEditModel v in variations.Where(v => v.DeleteVariation is not true).ToList())
        {
            // get variation
            ProductAttributeCombination? pac = null;
            try
            {
                // A model with no id, or an id not among the remaining combinations, becomes a new
                // combination.
                if (v.Id is not null && dctPacByPacId.ContainsKey(v.Id.Value))
                    pac = dctPacByPacId[v.Id.Value];
            }
            catch (Exception ex)
            {
                await logger.ErrorAsync("pac=", ex, null);
                throw;
            }
            
            bool added = false;
            if (pac is null)
            {
                // new variation
                try
                {
                    added = true; // just an identifier
                    // don't assign value of nullable boolean directly (it will cause an error in the database mappings)
                    pac = new ProductAttributeCombination
                    {
                        ProductId = product.Id,
                        AttributesXml = await productAttributeAxesFormatter.FormatAxesAsync(v.Axes, dctPasByName, dctPamByPaId),
                        AllowOutOfStockOrders = v.AllowOutOfStockOrders ?? false
                    };
                }
                catch (Exception ex)
                {
                    await logger.ErrorAsync("added", ex, null);
                    throw;
                }
            }

            // A null SKU leaves the stored SKU unchanged.
            if (v.SKU is not null)
                pac.Sku = v.SKU ?? pac.Sku;
            
            try
            {
                if (!added)
                {
                    // Attribute xml is rewritten only when a positive id comes with axes that
                    // differ from the parsed ones.
                    List<AxisModel> pacAxes = dctPacAxesByPacId[pac.Id];

                    // Check if Id and Axes are passed
                    if (v.Id > 0 && v.Axes is not null && !AxisModelExtensions.AxisEquals(v.Axes, pacAxes))
                    {
                        // Id and Axes are passed and do not equal
                        pac.AttributesXml = await productAttributeAxesFormatter.FormatAxesAsync(v.Axes, dctPasByName, dctPamByPaId);
                    }
                }
            }
            catch (Exception ex)
            {
                await logger.ErrorAsync("When Id and Axes passed but Axes have changed", ex, null);
                throw;
            }
            
            // A null price leaves the price as it is. For example, -1 clears the override, and
            // 12.5 sets it to 12.5.
            try
            {
                // tailor variation to updateMode and other specifics
                if (v.Price is not null)
                    pac.OverriddenPrice = v.Price == DefaultPacPrice ? null : v.Price;
                if (v.Quantity is not null)
                {
                    int quantity = v.Quantity.Value;
                    // The history records the change, not the new level. For example, a stock of 5
                    // set to 3 logs -2 with a resulting quantity of 3.
                    int adjustment = quantity - pac.StockQuantity;
                    pac.StockQuantity = quantity;
                    
                    // add stock quantity history entry for later review
                    // a created pac gets its entry after insertion
                    if (!added)
                    {
                        await productService.AddStockQuantityHistoryEntryAsync(
                            product,
                            adjustment,
                            quantity,
                            0, // unspecified warehouse
                            stockQuantityHistoryMessage,
                            pac.Id);
                    }
                }
                if (v.AllowOutOfStockOrders is not null)
                    pac.AllowOutOfStockOrders = v.AllowOutOfStockOrders.Value;
                
                if (v.ManufacturerPartNumber is not null)
                    pac.ManufacturerPartNumber = v.ManufacturerPartNumber;
                if (v.NotifyAdminForQuantityBelow is not null)
                    pac.NotifyAdminForQuantityBelow = v.NotifyAdminForQuantityBelow.Value;
                
                if (v.GTIN is not null)
                {
                    // An unchanged GTIN is not written.
                    if (pac.Gtin != v.GTIN)
                    {
                        // an empty GTIN is stored as null
                        if (string.IsNullOrEmpty(v.GTIN))
                            pac.Gtin = null;
                        else
                            pac.Gtin = v.GTIN;
                    }
                }
            }
            catch (Exception ex)
            {
                await logger.ErrorAsync("pac: Update properties", ex, null);
                throw;
            }
            
            try
            {
                if (added)
                {
                    // Inserting first gives the combination the Id that the stock history entry
                    // and picture rows need.
                    await productAttributeService.InsertProductAttributeCombinationAsync(pac);
                    
                    // add stock quantity history entry for later review
                    if (pac.StockQuantity > 0)
                    {
                        // A new combination logs its whole starting stock as the change. For
                        // example, 4 logs +4 with a resulting 4; zero or negative stock logs
                        // nothing.
                        int adjustment = pac.StockQuantity;
                        int quantity = pac.StockQuantity;
                        await productService.AddStockQuantityHistoryEntryAsync(
                            product,
                            adjustment,
                            quantity,
                            0, // unspecified warehouse
                            stockQuantityHistoryMessage,
                            pac.Id);
                    }
                }
                else
                    await productAttributeService.UpdateProductAttributeCombinationAsync(pac);
            }
            catch (Exception ex)
            {
                await logger.ErrorAsync("productAttributeService: Insert or Update", ex, null);
                throw;
            }
            
            // A null picture leaves the combination's pictures untouched.
            if (v.Picture is not null)
            {
                try
                {
                    // maintain picture record
                    // also maintain picture id in pac

                    // variant 1 - existing id is passed as search criteria
                    // picture.Id has more priority than productLocalPictures.Url
                    IList<ProductAttributeCombinationPicture> pacps = await productAttributeService.GetProductAttributeCombinationPicturesAsync(pac.Id);

                    // Id 0 always takes this branch. A nonzero id whose picture is not found falls
                    // through to the URL path below.
                    if (v.Picture.Id is not null && (v.Picture.Id.Value == 0 || await pictureService.GetPictureByIdAsync(v.Picture.Id.Value) is not null))
                    {
                        // if the id is zero it will be when user choose "No picture" in the editing dropdown list
                        if (v.Picture.Id.Value == 0)
                        {
                            // through the id set to 0 legacy image was deleted by the editing user
                            // in case of pictures count that is greater than 1 remove all existing entries and leave the user to deal with it later
                            if (pacps.Any())
                            {
                                foreach (ProductAttributeCombinationPicture pacp in pacps)
                                {
                                    await productAttributeService.DeleteProductAttributeCombinationPictureAsync(pacp);
                                }
                            }
                        }
                        else
                        {
                            // update the first entry or create one
                            ProductAttributeCombinationPicture? pacp = pacps.FirstOrDefault();
                            // Only the first picture row is set; any further rows are left as they
                            // are.
                            if (pacp is null)
                            {
                                pacp = new ProductAttributeCombinationPicture
                                {
                                    ProductAttributeCombinationId = pac.Id,
                                    PictureId = v.Picture.Id.Value
                                };
                                await productAttributeService.InsertProductAttributeCombinationPictureAsync(pacp);
                            } else
                            {
                                pacp.PictureId = v.Picture.Id.Value;
                                await productAttributeService.UpdateProductAttributeCombinationPictureAsync(pacp);
                            }
                        }
                    }
                    else
                    {
                        // variant 2 and 3 - existing and former bot uploaded mobile picture are searched by URL
                        
                        // picture specific processing

                        // set picture mapping so that the external picture is listed in portal search
                        // set picture Id as property of pac so that the picture is display in portal orders
                        int? pacPictureId = null;

                        // receive product picture url
                        string? productPictureUrl = v.Picture.Url;

                        // see if we already have this picture in the pictures source mapping
                        int? pictureIdFromService = await pictureSourceService.GetIdByUrlAsync(productPictureUrl);
                        // A URL already known to the source mapping reuses its picture without
                        // downloading it again.
                        if (pictureIdFromService > 0)
                        {
                            pacPictureId = pictureIdFromService.Value;
                        }
                        else
                        {
                            // download image through service if url is not null
                            // in all other cases we are about to detach image reference from pac
                            if (!string.IsNullOrWhiteSpace(productPictureUrl))
                            {
                                // If the download yields null or 0, the combination is treated as
                                // having no picture, and its rows are removed below.
                                pacPictureId = await pictureDownloadService.StoreAsync(productPictureUrl, product.Name);
                            }
                            else
                            {
                                pacPictureId = 0; // no picture; existing mappings are removed below
                            }
                        }
                        
                        // picture id mapping exists - update it
                        if (pacPictureId > 0)
                        {
                            ProductAttributeCombinationPicture? pacp = pacps.FirstOrDefault();
                            if (pacp is null)
                            {
                                pacp = new ProductAttributeCombinationPicture()
                                {
                                    ProductAttributeCombinationId = pac.Id,
                                    PictureId = pacPictureId.Value
                                };
                                await productAttributeService.InsertProductAttributeCombinationPictureAsync(pacp);
                            }
                            else
                            {
                                pacp.PictureId = pacPictureId.Value;
                                await productAttributeService.UpdateProductAttributeCombinationPictureAsync(pacp);
                            }
                        }
                        else
                        {
                            // picture id mapping was not defined, remove existing if any
                            if (pacps.Any())
                            {
                                foreach (ProductAttributeCombinationPicture pacp in pacps)
                                {
                                    await productAttributeService.DeleteProductAttributeCombinationPictureAsync(pacp);
                                }
                            }
                        }
                        
                        // make pictures visible in admin and store
                        if (pacPictureId > 0)
                        {
                            // The picture is also added to the product's pictures if missing,
                            // after the current highest order. For example, orders 1 and 2 give 3,
                            // and no pictures give 1.
                            IList<ProductPicture> productPictures = await productService.GetProductPicturesByProductIdAsync(product.Id);
                            if (!productPictures.Any(pp => pp.PictureId == pacPictureId))
                            {
                                // pac picture not found as a product picture so adding it to the collection
                                // Max throws on empty collections, so check first
                                int displayOrder = productPictures?.Any() == true ? productPictures.Max(pp => pp.DisplayOrder) + 1 : 1;
                                ProductPicture productPicture = new()
                                {
                                    ProductId = product.Id,
                                    PictureId = pacPictureId.Value,
                                    DisplayOrder = displayOrder
                                };
                                await productService.InsertProductPictureAsync(productPicture);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    await logger.ErrorAsync("Update picture", ex, null);
                    throw;
                }
            }
        }
    }
}
