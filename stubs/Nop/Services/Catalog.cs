// Stand-in for nopCommerce 4.70 (Nop.Services.Catalog): the catalog services that the TeldeRio plugin calls.
using Nop.Core;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Messages;
using Nop.Data;

namespace Nop.Services.Catalog;

public interface ICategoryService
{
    Task<IList<Category>> GetAllCategoriesByParentCategoryIdAsync(int parentCategoryId);
    Task<IList<int>> GetChildCategoryIdsAsync(int parentCategoryId);
    Task<Category> GetCategoryByIdAsync(int categoryId);
    Task<IList<Category>> GetCategoriesByIdsAsync(int[] categoryIds);
    Task<IList<ProductCategory>> GetProductCategoriesByProductIdAsync(int productId, bool showHidden = false);
    Task<ProductCategory> GetProductCategoryByIdAsync(int productCategoryId);
    Task InsertProductCategoryAsync(ProductCategory productCategory);
    Task UpdateProductCategoryAsync(ProductCategory productCategory);
    Task DeleteProductCategoryAsync(ProductCategory productCategory);
}

public class CategoryService(IRepository<Category> categoryRepository, IRepository<ProductCategory> productCategoryRepository) : ICategoryService
{
    /// <summary>
    /// No store-mapping or access-control filter applies, unlike nopCommerce when hidden categories
    /// are not requested.
    /// </summary>
    public Task<IList<Category>> GetAllCategoriesByParentCategoryIdAsync(int parentCategoryId) =>
        categoryRepository.GetAllAsync(query => query
            .Where(c => c.ParentCategoryId == parentCategoryId && !c.Deleted && c.Published)
            .OrderBy(c => c.DisplayOrder).ThenBy(c => c.Id));

    /// <summary>The identifiers of every category below the parent, at all depths.</summary>
    public async Task<IList<int>> GetChildCategoryIdsAsync(int parentCategoryId)
    {
        var ids = new List<int>();
        foreach (var category in await GetAllCategoriesByParentCategoryIdAsync(parentCategoryId))
        {
            ids.Add(category.Id);
            ids.AddRange(await GetChildCategoryIdsAsync(category.Id));
        }

        return ids;
    }

    public Task<Category> GetCategoryByIdAsync(int categoryId) => categoryRepository.GetByIdAsync(categoryId);

    /// <summary>
    /// Rows come in database order; nopCommerce returns them in the order of categoryIds.
    /// </summary>
    public Task<IList<Category>> GetCategoriesByIdsAsync(int[] categoryIds) =>
        categoryRepository.GetAllAsync(query => query.Where(c => categoryIds.Contains(c.Id) && !c.Deleted));

    /// <summary>The product's category mappings; without showHidden, only those of published categories.</summary>
    public Task<IList<ProductCategory>> GetProductCategoriesByProductIdAsync(int productId, bool showHidden = false) =>
        productCategoryRepository.GetAllAsync(query => query
            .Where(pc => pc.ProductId == productId && (showHidden || categoryRepository.Table.Any(c => c.Id == pc.CategoryId && c.Published && !c.Deleted)))
            .OrderBy(pc => pc.DisplayOrder).ThenBy(pc => pc.Id));

    public Task<ProductCategory> GetProductCategoryByIdAsync(int productCategoryId) => productCategoryRepository.GetByIdAsync(productCategoryId);

    public Task InsertProductCategoryAsync(ProductCategory productCategory) => productCategoryRepository.InsertAsync(productCategory);

    public Task UpdateProductCategoryAsync(ProductCategory productCategory) => productCategoryRepository.UpdateAsync(productCategory);

    public Task DeleteProductCategoryAsync(ProductCategory productCategory) => productCategoryRepository.DeleteAsync(productCategory);
}

public interface IProductService
{
    Task<IPagedList<Product>> SearchProductsAsync(int pageIndex = 0, int pageSize = int.MaxValue);
    Task<Product> GetProductByIdAsync(int productId);
    Task<Product> GetProductBySkuAsync(string sku);
    Task<IList<Product>> GetProductsByIdsAsync(int[] productIds);
    Task<IList<Product>> GetProductsBySkuAsync(string[] skuArray);
    Task InsertProductAsync(Product product);
    Task UpdateProductAsync(Product product);
    Task DeleteProductAsync(Product product);
    Task<int> GetTotalStockQuantityAsync(Product product, bool useReservedQuantity = true, int warehouseId = 0);
    Task AdjustInventoryAsync(Product product, int quantityToChange, string attributesXml = "", string message = "");
    Task AddStockQuantityHistoryEntryAsync(Product product, int quantityAdjustment, int stockQuantity, int warehouseId = 0, string message = "", int? combinationId = null);
    Task<IList<ProductPicture>> GetProductPicturesByProductIdAsync(int productId);
    Task InsertProductPictureAsync(ProductPicture productPicture);
    Task DeleteProductPictureAsync(ProductPicture productPicture);
}

public class ProductService(
    IRepository<Product> productRepository,
    IRepository<ProductPicture> productPictureRepository,
    IRepository<ProductAttributeCombination> combinationRepository,
    IRepository<StockQuantityHistory> stockQuantityHistoryRepository) : IProductService
{
    /// <summary>
    /// Unlike nopCommerce, which by default returns only published products, unpublished ones are
    /// included.
    /// </summary>
    public async Task<IPagedList<Product>> SearchProductsAsync(int pageIndex = 0, int pageSize = int.MaxValue) =>
        new PagedList<Product>(await productRepository.GetAllAsync(query => query.Where(p => !p.Deleted).OrderBy(p => p.Id)), pageIndex, pageSize);

    /// <summary>Returns deleted products too.</summary>
    public Task<Product> GetProductByIdAsync(int productId) => productRepository.GetByIdAsync(productId);

    public async Task<Product> GetProductBySkuAsync(string sku) =>
        string.IsNullOrWhiteSpace(sku) ? null : await productRepository.Table.OrderBy(p => p.Id).FirstOrDefaultAsync(p => !p.Deleted && p.Sku == sku.Trim());

    public Task<IList<Product>> GetProductsByIdsAsync(int[] productIds) =>
        productRepository.GetAllAsync(query => query.Where(p => productIds.Contains(p.Id)));

    public Task<IList<Product>> GetProductsBySkuAsync(string[] skuArray) =>
        productRepository.GetAllAsync(query => query.Where(p => !p.Deleted && skuArray.Contains(p.Sku)));

    public Task InsertProductAsync(Product product) => productRepository.InsertAsync(product);

    public Task UpdateProductAsync(Product product) => productRepository.UpdateAsync(product);

    public Task DeleteProductAsync(Product product)
    {
        product.Deleted = true;
        return productRepository.UpdateAsync(product);
    }

    /// <summary>
    /// Always product.StockQuantity under ManageStock; useReservedQuantity and warehouseId are
    /// ignored. nopCommerce instead sums warehouse stock, less reserved quantity, for products
    /// using multiple warehouses.
    /// </summary>
    public Task<int> GetTotalStockQuantityAsync(Product product, bool useReservedQuantity = true, int warehouseId = 0) =>
        Task.FromResult(product.ManageInventoryMethod == ManageInventoryMethod.ManageStock ? product.StockQuantity : 0);

    /// <summary>
    /// Unlike nopCommerce, attribute values tied to other products do not adjust those products'
    /// stock.
    /// </summary>
    public async Task AdjustInventoryAsync(Product product, int quantityToChange, string attributesXml = "", string message = "")
    {
        if (quantityToChange == 0)
            return;

        // No low-stock activity or below-minimum notification follows the change, unlike
        // nopCommerce.
        if (product.ManageInventoryMethod == ManageInventoryMethod.ManageStock)
        {
            product.StockQuantity += quantityToChange;
            await UpdateProductAsync(product);
            await AddStockQuantityHistoryEntryAsync(product, quantityToChange, product.StockQuantity, product.WarehouseId, message);
        }
        else if (product.ManageInventoryMethod == ManageInventoryMethod.ManageStockByAttributes)
        {
            // Exact string match on AttributesXml; nopCommerce parses the attributes to find the
            // combination, so equivalent XML written differently still matches there.
            var combination = await combinationRepository.Table.FirstOrDefaultAsync(c => c.ProductId == product.Id && c.AttributesXml == attributesXml);
            if (combination == null)
                return;

            combination.StockQuantity += quantityToChange;
            await combinationRepository.UpdateAsync(combination);
            await AddStockQuantityHistoryEntryAsync(product, quantityToChange, combination.StockQuantity, message: message, combinationId: combination.Id);
        }
    }

    public async Task AddStockQuantityHistoryEntryAsync(Product product, int quantityAdjustment, int stockQuantity, int warehouseId = 0, string message = "", int? combinationId = null)
    {
        if (quantityAdjustment == 0)
            return;

        await stockQuantityHistoryRepository.InsertAsync(new StockQuantityHistory
        {
            ProductId = product.Id,
            CombinationId = combinationId,
            WarehouseId = warehouseId > 0 ? warehouseId : null,
            QuantityAdjustment = quantityAdjustment,
            StockQuantity = stockQuantity,
            Message = message,
            CreatedOnUtc = DateTime.UtcNow
        });
    }

    public Task<IList<ProductPicture>> GetProductPicturesByProductIdAsync(int productId) =>
        productPictureRepository.GetAllAsync(query => query.Where(pp => pp.ProductId == productId).OrderBy(pp => pp.DisplayOrder).ThenBy(pp => pp.Id));

    public Task InsertProductPictureAsync(ProductPicture productPicture) => productPictureRepository.InsertAsync(productPicture);

    public Task DeleteProductPictureAsync(ProductPicture productPicture) => productPictureRepository.DeleteAsync(productPicture);
}

public interface IProductAttributeParser
{
}

public interface IProductAttributeService
{
    Task<ProductAttribute> GetProductAttributeByIdAsync(int productAttributeId);
    Task<IPagedList<ProductAttribute>> GetAllProductAttributesAsync(int pageIndex = 0, int pageSize = int.MaxValue);
    Task InsertProductAttributeAsync(ProductAttribute productAttribute);
    Task<IList<ProductAttributeMapping>> GetProductAttributeMappingsByProductIdAsync(int productId);
    Task<ProductAttributeMapping> GetProductAttributeMappingByIdAsync(int productAttributeMappingId);
    Task InsertProductAttributeMappingAsync(ProductAttributeMapping productAttributeMapping);
    Task DeleteProductAttributeMappingAsync(ProductAttributeMapping productAttributeMapping);
    Task<IList<ProductAttributeValue>> GetProductAttributeValuesAsync(int productAttributeMappingId);
    Task InsertProductAttributeValueAsync(ProductAttributeValue productAttributeValue);
    Task DeleteProductAttributeValueAsync(ProductAttributeValue productAttributeValue);
    Task<IList<ProductAttributeCombination>> GetAllProductAttributeCombinationsAsync(int productId);
    Task InsertProductAttributeCombinationAsync(ProductAttributeCombination combination);
    Task UpdateProductAttributeCombinationAsync(ProductAttributeCombination combination);
    Task DeleteProductAttributeCombinationAsync(ProductAttributeCombination combination);
    Task<IList<ProductAttributeCombinationPicture>> GetProductAttributeCombinationPicturesAsync(int productAttributeCombinationId);
    Task InsertProductAttributeCombinationPictureAsync(ProductAttributeCombinationPicture combinationPicture);
    Task UpdateProductAttributeCombinationPictureAsync(ProductAttributeCombinationPicture combinationPicture);
    Task DeleteProductAttributeCombinationPictureAsync(ProductAttributeCombinationPicture combinationPicture);
}

public class ProductAttributeService(
    IRepository<ProductAttribute> productAttributeRepository,
    IRepository<ProductAttributeMapping> mappingRepository,
    IRepository<ProductAttributeValue> valueRepository,
    IRepository<ProductAttributeCombination> combinationRepository,
    IRepository<ProductAttributeCombinationPicture> combinationPictureRepository) : IProductAttributeService
{
    public Task<ProductAttribute> GetProductAttributeByIdAsync(int productAttributeId) => productAttributeRepository.GetByIdAsync(productAttributeId);

    /// <summary>
    /// Ordered by Id here; nopCommerce orders attributes by Name.
    /// </summary>
    public async Task<IPagedList<ProductAttribute>> GetAllProductAttributesAsync(int pageIndex = 0, int pageSize = int.MaxValue) =>
        new PagedList<ProductAttribute>(await productAttributeRepository.GetAllAsync(query => query.OrderBy(pa => pa.Id)), pageIndex, pageSize);

    public Task InsertProductAttributeAsync(ProductAttribute productAttribute) => productAttributeRepository.InsertAsync(productAttribute);

    public Task<IList<ProductAttributeMapping>> GetProductAttributeMappingsByProductIdAsync(int productId) =>
        mappingRepository.GetAllAsync(query => query.Where(pam => pam.ProductId == productId).OrderBy(pam => pam.DisplayOrder).ThenBy(pam => pam.Id));

    public Task<ProductAttributeMapping> GetProductAttributeMappingByIdAsync(int productAttributeMappingId) => mappingRepository.GetByIdAsync(productAttributeMappingId);

    public Task InsertProductAttributeMappingAsync(ProductAttributeMapping productAttributeMapping) => mappingRepository.InsertAsync(productAttributeMapping);

    /// <summary>Deletes the mapping with its values.</summary>
    public async Task DeleteProductAttributeMappingAsync(ProductAttributeMapping productAttributeMapping)
    {
        foreach (var value in await GetProductAttributeValuesAsync(productAttributeMapping.Id))
            await valueRepository.DeleteAsync(value);
        await mappingRepository.DeleteAsync(productAttributeMapping);
    }

    public Task<IList<ProductAttributeValue>> GetProductAttributeValuesAsync(int productAttributeMappingId) =>
        valueRepository.GetAllAsync(query => query.Where(pav => pav.ProductAttributeMappingId == productAttributeMappingId).OrderBy(pav => pav.DisplayOrder).ThenBy(pav => pav.Id));

    public Task InsertProductAttributeValueAsync(ProductAttributeValue productAttributeValue) => valueRepository.InsertAsync(productAttributeValue);

    public Task DeleteProductAttributeValueAsync(ProductAttributeValue productAttributeValue) => valueRepository.DeleteAsync(productAttributeValue);

    public Task<IList<ProductAttributeCombination>> GetAllProductAttributeCombinationsAsync(int productId) =>
        combinationRepository.GetAllAsync(query => query.Where(pac => pac.ProductId == productId).OrderBy(pac => pac.Id));

    public Task InsertProductAttributeCombinationAsync(ProductAttributeCombination combination) => combinationRepository.InsertAsync(combination);

    public Task UpdateProductAttributeCombinationAsync(ProductAttributeCombination combination) => combinationRepository.UpdateAsync(combination);

    /// <summary>Deletes the combination with its pictures.</summary>
    public async Task DeleteProductAttributeCombinationAsync(ProductAttributeCombination combination)
    {
        foreach (var picture in await GetProductAttributeCombinationPicturesAsync(combination.Id))
            await combinationPictureRepository.DeleteAsync(picture);
        await combinationRepository.DeleteAsync(combination);
    }

    public Task<IList<ProductAttributeCombinationPicture>> GetProductAttributeCombinationPicturesAsync(int productAttributeCombinationId) =>
        combinationPictureRepository.GetAllAsync(query => query.Where(p => p.ProductAttributeCombinationId == productAttributeCombinationId).OrderBy(p => p.Id));

    public Task InsertProductAttributeCombinationPictureAsync(ProductAttributeCombinationPicture combinationPicture) => combinationPictureRepository.InsertAsync(combinationPicture);

    public Task UpdateProductAttributeCombinationPictureAsync(ProductAttributeCombinationPicture combinationPicture) => combinationPictureRepository.UpdateAsync(combinationPicture);

    public Task DeleteProductAttributeCombinationPictureAsync(ProductAttributeCombinationPicture combinationPicture) => combinationPictureRepository.DeleteAsync(combinationPicture);
}

public interface ISpecificationAttributeService
{
    Task<IList<SpecificationAttribute>> GetSpecificationAttributesAsync(int pageIndex = 0, int pageSize = int.MaxValue);
    Task<SpecificationAttribute> GetSpecificationAttributeByIdAsync(int specificationAttributeId);
    Task<SpecificationAttributeOption> GetSpecificationAttributeOptionByIdAsync(int specificationAttributeOptionId);
    Task<IList<SpecificationAttributeOption>> GetSpecificationAttributeOptionsBySpecificationAttributeAsync(int specificationAttributeId);
    Task<IList<ProductSpecificationAttribute>> GetProductSpecificationAttributesAsync(int productId = 0, int specificationAttributeOptionId = 0);
    Task InsertProductSpecificationAttributeAsync(ProductSpecificationAttribute productSpecificationAttribute);
    Task UpdateProductSpecificationAttributeAsync(ProductSpecificationAttribute productSpecificationAttribute);
    Task DeleteProductSpecificationAttributeAsync(ProductSpecificationAttribute productSpecificationAttribute);
}

public class SpecificationAttributeService(
    IRepository<SpecificationAttribute> attributeRepository,
    IRepository<SpecificationAttributeOption> optionRepository,
    IRepository<ProductSpecificationAttribute> productSpecificationAttributeRepository) : ISpecificationAttributeService
{
    public async Task<IList<SpecificationAttribute>> GetSpecificationAttributesAsync(int pageIndex = 0, int pageSize = int.MaxValue) =>
        new PagedList<SpecificationAttribute>(await attributeRepository.GetAllAsync(query => query.OrderBy(sa => sa.DisplayOrder).ThenBy(sa => sa.Id)), pageIndex, pageSize);

    public Task<SpecificationAttribute> GetSpecificationAttributeByIdAsync(int specificationAttributeId) => attributeRepository.GetByIdAsync(specificationAttributeId);

    public Task<SpecificationAttributeOption> GetSpecificationAttributeOptionByIdAsync(int specificationAttributeOptionId) => optionRepository.GetByIdAsync(specificationAttributeOptionId);

    public Task<IList<SpecificationAttributeOption>> GetSpecificationAttributeOptionsBySpecificationAttributeAsync(int specificationAttributeId) =>
        optionRepository.GetAllAsync(query => query.Where(o => o.SpecificationAttributeId == specificationAttributeId).OrderBy(o => o.DisplayOrder).ThenBy(o => o.Id));

    public Task<IList<ProductSpecificationAttribute>> GetProductSpecificationAttributesAsync(int productId = 0, int specificationAttributeOptionId = 0) =>
        productSpecificationAttributeRepository.GetAllAsync(query => query
            .Where(psa => (productId == 0 || psa.ProductId == productId) && (specificationAttributeOptionId == 0 || psa.SpecificationAttributeOptionId == specificationAttributeOptionId))
            .OrderBy(psa => psa.DisplayOrder).ThenBy(psa => psa.Id));

    public Task InsertProductSpecificationAttributeAsync(ProductSpecificationAttribute productSpecificationAttribute) => productSpecificationAttributeRepository.InsertAsync(productSpecificationAttribute);

    public Task UpdateProductSpecificationAttributeAsync(ProductSpecificationAttribute productSpecificationAttribute) => productSpecificationAttributeRepository.UpdateAsync(productSpecificationAttribute);

    public Task DeleteProductSpecificationAttributeAsync(ProductSpecificationAttribute productSpecificationAttribute) => productSpecificationAttributeRepository.DeleteAsync(productSpecificationAttribute);
}

public interface IManufacturerService
{
    Task<IPagedList<Manufacturer>> GetAllManufacturersAsync(string manufacturerName = "");
    Task InsertManufacturerAsync(Manufacturer manufacturer);
    Task<IList<ProductManufacturer>> GetProductManufacturersByProductIdAsync(int productId, bool showHidden = false);
    Task InsertProductManufacturerAsync(ProductManufacturer productManufacturer);
    Task DeleteProductManufacturerAsync(ProductManufacturer productManufacturer);
}

/// <summary>
/// GetAllManufacturersAsync includes unpublished manufacturers and orders by Id; nopCommerce by
/// default shows only published ones, ordered by DisplayOrder.
/// </summary>
public class ManufacturerService(IRepository<Manufacturer> manufacturerRepository, IRepository<ProductManufacturer> productManufacturerRepository) : IManufacturerService
{
    /// <summary>The manufacturers whose name contains the given name.</summary>
    public async Task<IPagedList<Manufacturer>> GetAllManufacturersAsync(string manufacturerName = "") =>
        new PagedList<Manufacturer>(await manufacturerRepository.GetAllAsync(query => query
            .Where(m => !m.Deleted && (string.IsNullOrEmpty(manufacturerName) || m.Name.Contains(manufacturerName)))
            .OrderBy(m => m.Id)), 0, int.MaxValue);

    public Task InsertManufacturerAsync(Manufacturer manufacturer) => manufacturerRepository.InsertAsync(manufacturer);

    /// <summary>
    /// showHidden is ignored, so mappings to unpublished or deleted manufacturers are returned too;
    /// nopCommerce drops those unless showHidden is set.
    /// </summary>
    public Task<IList<ProductManufacturer>> GetProductManufacturersByProductIdAsync(int productId, bool showHidden = false) =>
        productManufacturerRepository.GetAllAsync(query => query.Where(pm => pm.ProductId == productId).OrderBy(pm => pm.DisplayOrder).ThenBy(pm => pm.Id));

    public Task InsertProductManufacturerAsync(ProductManufacturer productManufacturer) => productManufacturerRepository.InsertAsync(productManufacturer);

    public Task DeleteProductManufacturerAsync(ProductManufacturer productManufacturer) => productManufacturerRepository.DeleteAsync(productManufacturer);
}

public interface IBackInStockSubscriptionService
{
    Task<int> SendNotificationsToSubscribersAsync(Product product);
}

/// <summary>Queues an email to each subscriber of the product, then ends the subscription.</summary>
public class BackInStockSubscriptionService(
    IRepository<BackInStockSubscription> subscriptionRepository,
    IRepository<Customer> customerRepository,
    IRepository<QueuedEmail> queuedEmailRepository) : IBackInStockSubscriptionService
{
    public async Task<int> SendNotificationsToSubscribersAsync(Product product)
    {
        var count = 0;
        foreach (var subscription in await subscriptionRepository.GetAllAsync(query => query.Where(s => s.ProductId == product.Id)))
        {
            var customer = await customerRepository.GetByIdAsync(subscription.CustomerId);
            // Any non-empty email gets a message; nopCommerce requires a valid address and builds
            // the text from a message template in the customer's language.
            if (!string.IsNullOrEmpty(customer?.Email))
            {
                await queuedEmailRepository.InsertAsync(new QueuedEmail
                {
                    To = customer.Email,
                    Subject = $"{product.Name} is back in stock",
                    Body = $"{product.Name} is in stock again.",
                    CreatedOnUtc = DateTime.UtcNow
                });
                count++;
            }

            await subscriptionRepository.DeleteAsync(subscription);
        }

        return count;
    }
}
