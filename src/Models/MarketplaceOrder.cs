/*
 * Holds an order's marketplace details as flat string fields, each bound to a snake_case JSON key
 * through the fully qualified Newtonsoft attribute. Unlike the category and customer models, it
 * has no wrapper key.
 */
namespace EcommerceTray.Models
{
    /// <summary>
    /// Every identifier and document value is text, so nothing is parsed or validated here.
    /// </summary>
    public class MarketplaceOrder
    {
        [Newtonsoft.Json.JsonProperty("marketplace_name")]
        public string MarketplaceName { get; set; }

        [Newtonsoft.Json.JsonProperty("marketplace_seller_name")]
        public string MarketplaceSellerName { get; set; }

        [Newtonsoft.Json.JsonProperty("marketplace_seller_id")]
        public string MarketplaceSellerId { get; set; }

        [Newtonsoft.Json.JsonProperty("marketplace_document")]
        public string MarketplaceDocument { get; set; }

        [Newtonsoft.Json.JsonProperty("payment_responsible_document")]
        public string PaymentResponsibleDocument { get; set; }

        [Newtonsoft.Json.JsonProperty("marketplace_order_id")]
        public string MarketplaceOrderId { get; set; }

        [Newtonsoft.Json.JsonProperty("marketplace_shipping_id")]
        public string MarketplaceShippingId { get; set; }

        [Newtonsoft.Json.JsonProperty("marketplace_shipping_type")]
        public string MarketplaceShippingType { get; set; }

        [Newtonsoft.Json.JsonProperty("marketplace_internal_status")]
        public string MarketplaceInternalStatus { get; set; }
    }
}
