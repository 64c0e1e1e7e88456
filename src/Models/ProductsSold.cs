/*
 * Json.NET binds one sold product entry from JSON to these properties.
 */
using Newtonsoft.Json;

namespace EcommerceTray.Models
{
    public class ProductsSold
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("variant_id")]
        public string VariantId { get; set; }

        /// <summary>
        /// Price, original price and quantity are kept as the JSON strings; nothing here parses
        /// them into numbers.
        /// </summary>
        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("original_price")]
        public string OriginalPrice { get; set; }

        [JsonProperty("quantity")]
        public string Quantity { get; set; }
    }
}
