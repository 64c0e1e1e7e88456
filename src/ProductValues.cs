/*
 * Maps a JSON object with id, quantity, price, name and order_id keys, plus its Sku list, onto
 * string properties.
 */
using Newtonsoft.Json;
using System;

namespace ECommerceTray
{
    public class ProductValues
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("quantity")]
        public string Quantity { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("weight")]
        public string Weight { get; set; }

        [JsonProperty("ncm")]
        public string Ncm { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("original_name")]
        public string OriginalName { get; set; }

        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        [JsonProperty("Sku")]
        public Sku[] Skus { get; set; }
    }

    /// <summary>
    /// This type is separate from EcommerceTray.Models.Sku. It uses properties and has no
    /// constructor, so Newtonsoft.Json builds it through the default constructor.
    /// </summary>
    public class Sku
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
