// Stand-in for nopCommerce 4.70 (Nop.Core.Domain.Catalog): the catalog entities that the TeldeRio plugin uses.
using LinqToDB.Mapping;

namespace Nop.Core.Domain.Catalog;

/// <summary>
/// Only four of nopCommerce's control types; its others, such as the multiline text box, date
/// picker, file upload and color squares, are missing, so their ids cast to values with no name.
/// </summary>
public enum AttributeControlType { DropdownList = 1, RadioList = 2, Checkboxes = 3, TextBox = 4 }

public enum BackorderMode { NoBackorders = 0, AllowQtyBelow0 = 1, AllowQtyBelow0AndNotifyCustomer = 2 }

public enum ManageInventoryMethod { DontManageStock = 0, ManageStock = 1, ManageStockByAttributes = 2 }

public enum ProductType { SimpleProduct = 5, GroupedProduct = 10 }

public enum SpecificationAttributeType { Option = 0, CustomText = 10, CustomHtmlText = 20, Hyperlink = 30 }

public class Category : BaseEntity, ISlugSupported
{
    public string Name { get; set; }
    public int ParentCategoryId { get; set; }
    public int DisplayOrder { get; set; }
    /// <summary>
    /// Defaults to true here; in nopCommerce a new Category starts unpublished.
    /// </summary>
    public bool Published { get; set; } = true;
    public bool Deleted { get; set; }
}

public class Manufacturer : BaseEntity, ISlugSupported
{
    public string Name { get; set; }
    public bool Published { get; set; }
    public bool Deleted { get; set; }
}

/// <summary>
/// Holds only part of nopCommerce's Product properties, so fields such as its short description or
/// tags cannot be stored or read.
/// </summary>
public class Product : BaseEntity, ISlugSupported
{
    public string Name { get; set; }
    public string Sku { get; set; }
    public string Gtin { get; set; }
    public string FullDescription { get; set; }
    public decimal Price { get; set; }
    public decimal OldPrice { get; set; }
    public int StockQuantity { get; set; }
    public int ProductTypeId { get; set; }
    public int ProductTemplateId { get; set; }
    public int ManageInventoryMethodId { get; set; }
    public int BackorderModeId { get; set; }
    public bool AllowBackInStockSubscriptions { get; set; }
    public bool UseMultipleWarehouses { get; set; }
    public int WarehouseId { get; set; }
    public bool IsShipEnabled { get; set; }
    public bool IsFreeShipping { get; set; }
    public bool ShipSeparately { get; set; }
    public decimal AdditionalShippingCharge { get; set; }
    public int DeliveryDateId { get; set; }
    public decimal Weight { get; set; }
    public decimal Length { get; set; }
    public decimal Width { get; set; }
    public decimal Height { get; set; }
    public decimal MaximumCustomerEnteredPrice { get; set; }
    public int MaxNumberOfDownloads { get; set; }
    public bool UnlimitedDownloads { get; set; }
    public int RecurringCycleLength { get; set; }
    public int RecurringTotalCycles { get; set; }
    public int RentalPriceLength { get; set; }
    public int NotifyAdminForQuantityBelow { get; set; }
    public int OrderMinimumQuantity { get; set; }
    public int OrderMaximumQuantity { get; set; }
    public bool AllowCustomerReviews { get; set; }
    public bool AllowAddingOnlyExistingAttributeCombinations { get; set; }
    public bool DisplayStockAvailability { get; set; }
    public int TaxCategoryId { get; set; }
    public bool AvailableForPreOrder { get; set; }
    public DateTime? PreOrderAvailabilityStartDateTimeUtc { get; set; }
    public DateTime? AvailableEndDateTimeUtc { get; set; }
    public bool Published { get; set; }
    public bool VisibleIndividually { get; set; }
    public bool Deleted { get; set; }
    public DateTime CreatedOnUtc { get; set; }
    public DateTime UpdatedOnUtc { get; set; }

    [NotColumn]
    public ProductType ProductType { get => (ProductType)ProductTypeId; set => ProductTypeId = (int)value; }

    [NotColumn]
    public ManageInventoryMethod ManageInventoryMethod { get => (ManageInventoryMethod)ManageInventoryMethodId; set => ManageInventoryMethodId = (int)value; }

    [NotColumn]
    public BackorderMode BackorderMode { get => (BackorderMode)BackorderModeId; set => BackorderModeId = (int)value; }
}

public class ProductCategory : BaseEntity
{
    public int ProductId { get; set; }
    public int CategoryId { get; set; }
    public bool IsFeaturedProduct { get; set; }
    public int DisplayOrder { get; set; }
}

public class ProductManufacturer : BaseEntity
{
    public int ProductId { get; set; }
    public int ManufacturerId { get; set; }
    public bool IsFeaturedProduct { get; set; }
    public int DisplayOrder { get; set; }
}

public class ProductPicture : BaseEntity
{
    public int ProductId { get; set; }
    public int PictureId { get; set; }
    public int DisplayOrder { get; set; }
}

public class ProductAttribute : BaseEntity
{
    public string Name { get; set; }
}

public class ProductAttributeMapping : BaseEntity
{
    public int ProductId { get; set; }
    public int ProductAttributeId { get; set; }
    public int AttributeControlTypeId { get; set; }
    public int DisplayOrder { get; set; }
}

public class ProductAttributeValue : BaseEntity
{
    public int ProductAttributeMappingId { get; set; }
    public string Name { get; set; }
    public int DisplayOrder { get; set; }
}

public class ProductAttributeCombination : BaseEntity
{
    public int ProductId { get; set; }
    public string AttributesXml { get; set; }
    public int StockQuantity { get; set; }
    public bool AllowOutOfStockOrders { get; set; }
    public string Sku { get; set; }
    public string ManufacturerPartNumber { get; set; }
    public string Gtin { get; set; }
    public decimal? OverriddenPrice { get; set; }
    public int NotifyAdminForQuantityBelow { get; set; }
}

public class ProductAttributeCombinationPicture : BaseEntity
{
    public int ProductAttributeCombinationId { get; set; }
    public int PictureId { get; set; }
}

public class SpecificationAttribute : BaseEntity
{
    public string Name { get; set; }
    public int DisplayOrder { get; set; }
}

public class SpecificationAttributeOption : BaseEntity
{
    public int SpecificationAttributeId { get; set; }
    public string Name { get; set; }
    public int DisplayOrder { get; set; }
}

public class ProductSpecificationAttribute : BaseEntity
{
    public int ProductId { get; set; }
    public int AttributeTypeId { get; set; }
    public int SpecificationAttributeOptionId { get; set; }
    public string CustomValue { get; set; }
    public bool AllowFiltering { get; set; }
    public bool ShowOnProductPage { get; set; }
    public int DisplayOrder { get; set; }

    [NotColumn]
    public SpecificationAttributeType AttributeType { get => (SpecificationAttributeType)AttributeTypeId; set => AttributeTypeId = (int)value; }
}

public class StockQuantityHistory : BaseEntity
{
    public int ProductId { get; set; }
    public int? CombinationId { get; set; }
    public int? WarehouseId { get; set; }
    public int QuantityAdjustment { get; set; }
    public int StockQuantity { get; set; }
    public string Message { get; set; }
    public DateTime CreatedOnUtc { get; set; }
}

public class BackInStockSubscription : BaseEntity
{
    public int StoreId { get; set; }
    public int ProductId { get; set; }
    public int CustomerId { get; set; }
    public DateTime CreatedOnUtc { get; set; }
}
