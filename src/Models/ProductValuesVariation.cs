/*
 * Describes one product variation as a JSON object and lets Newtonsoft.Json map its snake_case
 * keys onto typed members in both directions. Prices that may be absent are nullable decimals,
 * while most measures, stock figures and identifiers stay as strings, so any numeric checks fall
 * to the code that reads them. SkuVariant holds the type and value pairs listed under the Sku key.
 */
using Newtonsoft.Json;
using System;

namespace EcommerceTray.Models
{
    /// <summary>
    /// Each attribute binds a member to its exact JSON key, including the capitalised Sku and
    /// VariantImage keys, so renaming a property does not change the wire format.
    /// </summary>
    public class ProductValuesVariation
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("ean")]
        public string Ean { get; set; }

        [JsonProperty("order")]
        public string Order { get; set; }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        /// <summary>
        /// Price, CostPrice and PromotionalPrice are nullable, so a missing or null key leaves them
        /// null rather than zero.
        /// </summary>
        [JsonProperty("price")]
        public decimal? Price { get; set; }

        [JsonProperty("cost_price")]
        public decimal? CostPrice { get; set; }

        /// <summary>
        /// Unlike the other prices this one is a plain decimal, so an absent key leaves it at 0.
        /// </summary>
        [JsonProperty("dollar_cost_price")]
        public decimal DollarCostPrice { get; set; }

        [JsonProperty("stock")]
        public String Stock { get; set; }

        /// <summary>
        /// An absent key leaves this at 0, while stock itself is carried as text in the Stock
        /// member.
        /// </summary>
        [JsonProperty("minimum_stock")]
        public int MinimumStock { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("weight")]
        public string Weight { get; set; }

        [JsonProperty("length")]
        public string Length { get; set; }

        [JsonProperty("width")]
        public string Width { get; set; }

        [JsonProperty("height")]
        public string Height { get; set; }

        [JsonProperty("start_promotion")]
        public string StartPromotion { get; set; }

        [JsonProperty("end_promotion")]
        public string EndPromotion { get; set; }

        [JsonProperty("promotional_price")]
        public decimal? PromotionalPrice { get; set; }

        [JsonProperty("payment_option")]
        public string PaymentOption { get; set; }

        [JsonProperty("payment_option_details")]
        public PaymentOptionDetails[] PaymentOptionDetails { get; set; }

        [JsonProperty("available")]
        public string Available { get; set; }

        [JsonProperty("illustrative_image")]
        public Number IllustrativeImage { get; set; }
        
        [JsonProperty("quantity_sold")]
        public string QuantitySold { get; set; }

        [JsonProperty("color_id_1")]
        public string ColorId1 { get; set; }

        [JsonProperty("color_id_2")]
        public string ColorId2 { get; set; }

        [JsonProperty("payment_option_html")]
        public string PaymentOptionHtml { get; set; }
        
        [JsonProperty("cubic_weight")]
        public string CubicWeight { get; set; }

        [JsonProperty("Sku")]
        public SkuVariant[] Sku { get; set; }

        #region Picture Sources
        /// <summary>
        /// NullValueHandling.Ignore drops each unset picture source from serialized output instead
        /// of writing null, and skips null tokens when reading.
        /// </summary>
        [JsonProperty("picture_source_1", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource1 { get; set; }

        [JsonProperty("picture_source_2", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource2 { get; set; }

        [JsonProperty("picture_source_3", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource3 { get; set; }

        [JsonProperty("picture_source_4", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource4 { get; set; }

        [JsonProperty("picture_source_5", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource5 { get; set; }

        [JsonProperty("picture_source_6", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource6 { get; set; }

        [JsonProperty("picture_source_7", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource7 { get; set; }

        [JsonProperty("picture_source_8", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource8 { get; set; }

        [JsonProperty("picture_source_9", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource9 { get; set; }

        [JsonProperty("picture_source_10", NullValueHandling = NullValueHandling.Ignore)]
        public string PictureSource10 { get; set; }

        #endregion

        [JsonProperty("VariantImage")]
        public ProductImage[] VariantImage { get; set; }
    }

    /// <summary>
    /// Uses public fields rather than properties, which Newtonsoft.Json still reads and writes
    /// through the attributes.
    /// </summary>
    public class SkuVariant
    {
        [JsonProperty("type")]
        public string Type;

        [JsonProperty("value")]
        public string Value;
    }
}
