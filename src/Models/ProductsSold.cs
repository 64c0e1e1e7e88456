using Newtonsoft.Json;

namespace EcommerceTray.Models
{
    /// <summary>
    /// Price and quantity stay as the strings sent, so callers must parse them before any
    /// arithmetic.
    /// </summary>
    public class ProductsSold
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("variant_id")]
        public string VariantId { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        /// <summary>
        /// The JSON key "original_price" is bound by the attribute, not by the property name.
        /// </summary>
        [JsonProperty("original_price")]
        public string OriginalPlace { get; set; }

        [JsonProperty("quantity")]
        public string Quantity { get; set; }
    }
}
