using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nop.Core.Domain.Catalog;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Catalog;

namespace Nop.Plugin.TeldeRio.Services
{
    public class ProductSpecificationAttributesService(ISpecificationAttributeService specificationAttributeService) : IProductSpecificationAttributesService
    {
        public async Task SyncSpecificationAttributesUpdateAsync(int productId, Dictionary<int, IEnumerable<ProductSpecificationAttributeModel>> specificationAttributes)
        {
            // A null dictionary leaves the product's attributes untouched. A key with a null or
            // empty list removes that attribute's rows.
            if (specificationAttributes is not null)
            {
                var productSpecificationAttributes = await specificationAttributeService.GetProductSpecificationAttributesAsync(productId, 0);
                // New rows are placed after the highest existing DisplayOrder. For example,
                // existing orders 3, 7 and 5 give 7, so the first inserted row gets 8. An empty
                // collection gives the seed 0, so the first new row gets 1.
                var displayOrderCounter = productSpecificationAttributes is not null
                    ? productSpecificationAttributes.Aggregate(0,
                        (acc, psa) => acc < psa.DisplayOrder ? psa.DisplayOrder : acc)
                    : 10;

                foreach (var pair in specificationAttributes)
                {
                    var specificationAttributeId = pair.Key;
                    // Only rows whose option belongs to this key's attribute are kept. Rows whose
                    // option cannot be loaded are left out. This costs one option lookup per
                    // existing row for every key.
                    var existingProductSpecificationAttributes = productSpecificationAttributes is not null
                        ? await productSpecificationAttributes.WhereAwait(async p =>
                        {
                            var specificationAttributeOption =
                                await specificationAttributeService.GetSpecificationAttributeOptionByIdAsync(
                                    p.SpecificationAttributeOptionId);

                            return specificationAttributeOption is not null &&
                                   specificationAttributeOption.SpecificationAttributeId ==
                                   specificationAttributeId;
                        }).ToArrayAsync()
                        : null;
                    
                    // These are the option ids valid for this attribute. Requests naming an option
                    // of another attribute are not applied.
                    var specificationAttributeOptions =
                        (await specificationAttributeService
                            .GetSpecificationAttributeOptionsBySpecificationAttributeAsync(
                                specificationAttributeId))
                        ?.Select(spao => spao.Id);

                    if (pair.Value is not null && pair.Value.Any())
                    {
                        var specificationAttributesRequest = pair.Value.ToArray();

                        // Requests are matched to existing rows by position. For example, 3
                        // existing rows and 2 requests delete the third row, and the first two are
                        // updated in place.
                        if (existingProductSpecificationAttributes.Length > specificationAttributesRequest.Length)
                        {
                            var extraProductSpecificationAttributes = existingProductSpecificationAttributes
                                .Skip(specificationAttributesRequest.Length);

                            foreach (var productSpecificationAttribute in extraProductSpecificationAttributes)
                            {
                                await specificationAttributeService.DeleteProductSpecificationAttributeAsync(
                                    productSpecificationAttribute);
                            }
                        }

                        for (var i = 0; i < specificationAttributesRequest.Length; i++)
                        {
                            var specificationAttributeRequest = specificationAttributesRequest[i];
                            var existingProductSpecificationAttribute =
                                existingProductSpecificationAttributes.ElementAtOrDefault(i);

                            if (existingProductSpecificationAttribute is not null)
                            {
                                // If both the text and the option are unchanged, no update call is
                                // made.
                                if (specificationAttributeRequest.CustomValue ==
                                    existingProductSpecificationAttribute.CustomValue &&
                                    specificationAttributeRequest.SpecificationAttributeOptionId ==
                                    existingProductSpecificationAttribute.SpecificationAttributeOptionId)
                                {
                                    continue;
                                }

                                var attributeType =
                                    (SpecificationAttributeType)specificationAttributeRequest.AttributeTypeId;
                                // CustomText changes only the type and the text, and the option id
                                // stays as it was. Option clears the text but applies only when
                                // the option belongs to this attribute. In every case the row is
                                // still passed to the update call below.
                                if (attributeType == SpecificationAttributeType.CustomText)
                                {
                                    existingProductSpecificationAttribute.AttributeType = attributeType;
                                    existingProductSpecificationAttribute.CustomValue =
                                        specificationAttributeRequest.CustomValue;
                                }
                                else if (attributeType == SpecificationAttributeType.Option)
                                {
                                    if (specificationAttributeOptions?.Contains(specificationAttributeRequest
                                            .SpecificationAttributeOptionId) is true)
                                    {
                                        existingProductSpecificationAttribute.AttributeType = attributeType;
                                        existingProductSpecificationAttribute.CustomValue = null;
                                        existingProductSpecificationAttribute.SpecificationAttributeOptionId =
                                            specificationAttributeRequest.SpecificationAttributeOptionId;
                                    }
                                }

                                await specificationAttributeService
                                    .UpdateProductSpecificationAttributeAsync(existingProductSpecificationAttribute);
                            }
                            else
                            {
                                // New rows are inserted only for options of this attribute,
                                // whatever the attribute type.
                                if (specificationAttributeOptions?.Contains(specificationAttributeRequest
                                        .SpecificationAttributeOptionId) is not true)
                                {
                                    continue;
                                }

                                // Each insert raises the shared counter, so rows added under later
                                // keys follow those added under earlier keys.
                                var newProductSpecificationAttribute = new ProductSpecificationAttribute
                                {
                                    AttributeTypeId = specificationAttributeRequest.AttributeTypeId,
                                    CustomValue = specificationAttributeRequest.CustomValue,
                                    SpecificationAttributeOptionId =
                                        specificationAttributeRequest.SpecificationAttributeOptionId,
                                    ProductId = productId,
                                    AllowFiltering = false,
                                    ShowOnProductPage = true,
                                    DisplayOrder = ++displayOrderCounter
                                };

                                await specificationAttributeService.InsertProductSpecificationAttributeAsync(
                                    newProductSpecificationAttribute);
                            }
                        }
                    }
                    else
                    {
                        foreach (var productSpecificationAttribute in existingProductSpecificationAttributes)
                        {
                            await specificationAttributeService.DeleteProductSpecificationAttributeAsync(productSpecificationAttribute);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the update method, this enumerates the dictionary directly, so a null dictionary
        /// throws. Keys whose attribute is not found, and lists that are null or empty, are
        /// skipped.
        /// </summary>
        public async Task SyncSpecificationAttributesCreateAsync(int productId, Dictionary<int, IEnumerable<ProductSpecificationAttributeModel>> specificationAttributes)
        {
            // One counter runs across all keys in dictionary order. It advances only after an
            // insert, so rejected models leave no gaps. For example, 2 valid models under the
            // first key and 1 under the second give orders 0, 1 and 2.
            var displayOrder = 0;

            foreach (var pair in specificationAttributes)
            {
                if (pair.Value is not null && pair.Value.Any())
                {
                    var specificationAttributeId = pair.Key;
                    var specificationAttribute = await specificationAttributeService.GetSpecificationAttributeByIdAsync(specificationAttributeId);

                    if (specificationAttribute is not null)
                    {
                        foreach (var specificationAttributeModel in pair.Value)
                        {
                            // The option ids are reloaded for every model under the same key.
                            var specificationAttributeOptions = await specificationAttributeService.GetSpecificationAttributeOptionsBySpecificationAttributeAsync(specificationAttributeId);
                            var specificationAttributeOptionIds = specificationAttributeOptions?.Select(spao => spao.Id);

                            if (specificationAttributeOptionIds.Contains(specificationAttributeModel.SpecificationAttributeOptionId))
                            {

                                var productSpecificationAttribute = new ProductSpecificationAttribute
                                {
                                    AttributeTypeId = specificationAttributeModel.AttributeTypeId,
                                    SpecificationAttributeOptionId = specificationAttributeModel.SpecificationAttributeOptionId,
                                    ProductId = productId,
                                    AllowFiltering = false,
                                    ShowOnProductPage = true,
                                    DisplayOrder = displayOrder
                                };

                                // CustomValue is stored only for CustomText rows, and the other
                                // types keep the default.
                                if (specificationAttributeModel.AttributeTypeId == (int)SpecificationAttributeType.CustomText)
                                {
                                    productSpecificationAttribute.CustomValue = specificationAttributeModel.CustomValue;
                                }

                                await specificationAttributeService.InsertProductSpecificationAttributeAsync(productSpecificationAttribute);
                                displayOrder++;
                            }
                        }
                    }
                }
            }
        }
    }
}
