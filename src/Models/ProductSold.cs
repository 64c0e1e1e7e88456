/*
 * Wraps one sold product read from a nested "ProductsSold" JSON key.
 */
using ECommerceTray.Models;
using Newtonsoft.Json;

namespace ECommerceTray.Models
{
    public class ProductSold
    {
        [JsonProperty("ProductsSold")]
        public ECommerceTray.ProductValues ProductValues { get; set; }
    }
}
