using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models
{
    /// <summary>
    /// Represents a shipping options model
    /// </summary>
    public class ShippingOptionsModel
    {
        #region Properties

        /// <summary>
        /// Serialized under the singular key "shippingMethod" even though it holds a list, so JSON
        /// clients must use that exact key. Every member here is nullable, so a field missing from
        /// the payload deserializes to null rather than false or zero. Callers can then tell an
        /// absent value from an explicit one.
        /// </summary>
        [JsonProperty("shippingMethod")]
        public List<ProductShippingMethodViewModel> ShippingMethods { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this product requires that shipping be added to its price
        /// </summary>
        [JsonProperty("isShippingEnabled")]
        public bool? IsShippingEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this product is free shipping
        /// </summary>
        [JsonProperty("isFreeShipping")]
        public bool? IsFreeShipping { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this product is shipped separately
        /// </summary>
        [JsonProperty("isShippedSeparately")]
        public bool? IsShippedSeparately { get; set; }

        /// <summary>
        /// Gets or sets an additional shipping charge
        /// </summary>
        [JsonProperty("additionalShippingCharge")]
        public decimal? AdditionalShippingCharge { get; set; }

        /// <summary>
        /// Gets or sets a delivery date identifier
        /// </summary>
        [JsonProperty("deliveryDateId")]
        public int? DeliveryDateId { get; set; }
        
        /// <summary>
        /// Gets or sets the length
        /// </summary>
        [JsonProperty("length")]
        public decimal? Length { get; set; }

        /// <summary>
        /// Gets or sets the width
        /// </summary>
        [JsonProperty("width")]
        public decimal? Width { get; set; }

        /// <summary>
        /// Gets or sets the height
        /// </summary>
        [JsonProperty("height")]
        public decimal? Height { get; set; }

        /// <summary>
        /// Gets or sets the weight. 
        /// </summary>
        [JsonProperty("weight")]
        public decimal? Weight { get; set; }
        #endregion
    }
}
