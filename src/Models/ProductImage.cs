/*
 * Json.NET maps a product image object onto these classes: plain and secure URLs, plus thumbnail
 * URL pairs under numeric keys.
 */
using Newtonsoft.Json;

namespace EcommerceTray.Models
{
    public class ProductImage
    {
        [JsonProperty("http")]
        public string Http;

        [JsonProperty("https")]
        public string Https;

        [JsonProperty("thumbs")]
        public Thumbs Thumbs;
    }

    public class Thumbs
    {
        /// <summary>
        /// JSON keys "30", "90" and "180" cannot be C# identifiers, so JsonProperty binds them to
        /// named fields.
        /// </summary>
        [JsonProperty("30")]
        public Number Thirty;

        [JsonProperty("90")]
        public Number Ninety;

        [JsonProperty("180")]
        public Number AHundredAndEighty;
    }

    public class Number
    {
        [JsonProperty("http")]
        public string Http;

        [JsonProperty("https")]
        public string Https;
    }
}
