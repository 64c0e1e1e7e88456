/*
 * Describes the order document received as JSON: an outer object whose "order" key holds the
 * order's fields, its customer, its status and its arrays of sold products and transactions.
 * Json.NET fills these classes by the keys in the JsonProperty attributes, not by the C# names.
 * Most values stay strings, money amounts and 0/1 flags included; only the order date, modified
 * time and estimated delivery date are typed as dates. OrderRepository reads these objects to
 * build its insert rows.
 */
using Newtonsoft.Json;
using System;

namespace ECommerceTray.Models
{
    /// <summary>
    /// Matches the outer JSON object; all data sits under the "order" key, so callers go through
    /// OrderValues.
    /// </summary>
    public class CompleteOrder
    {
        [JsonProperty("order")]
        public CompleteOrderValues OrderValues { get; set; }
    }

    public class CompleteOrderValues
    {
        /// <summary>
        /// Read from a capitalised "Customer" key, unlike the lower-case field keys around it.
        /// </summary>
        [JsonProperty("Customer")]
        public EcommerceTray.Models.CustomerValues Customer { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Non-nullable, so a missing key leaves DateTime.MinValue; SaveOrder writes it as
        /// dd/MM/yyyy text.
        /// </summary>
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("hour")]
        public string Hour { get; set; }

        [JsonProperty("customer_id")]
        public string CustomerId { get; set; }

        [JsonProperty("partial_total")]
        public string PartialTotal { get; set; }

        [JsonProperty("taxes")]
        public string Taxes { get; set; }

        [JsonProperty("client_ip")]
        public string ClientIp { get; set; }

        [JsonProperty("discount")]
        public string Discount { get; set; }

        [JsonProperty("point_sale")]
        public string PointSale { get; set; }

        [JsonProperty("shipment")]
        public string Shipment { get; set; }

        [JsonProperty("shipment_value")]
        public string ShipmentValue { get; set; }

        [JsonProperty("shipment_date")]
        public string ShipmentDate { get; set; }

        [JsonProperty("delivered")]
        public string Delivered { get; set; }

        [JsonProperty("store_note")]
        public string StoreNote { get; set; }

        [JsonProperty("customer_note")]
        public string CustomerNote { get; set; }

        [JsonProperty("partner_id")]
        public string PartnerId { get; set; }

        [JsonProperty("discount_coupon")]
        public string DiscountCoupon { get; set; }

        [JsonProperty("payment_method_rate")]
        public string PaymentMethodRate { get; set; }

        [JsonProperty("payment_form")]
        public string PaymentForm { get; set; }

        [JsonProperty("installment")]
        public string Installment { get; set; }

        [JsonProperty("value_1")]
        public string Value1 { get; set; }

        [JsonProperty("sending_code")]
        public string SendingCode { get; set; }

        [JsonProperty("sending_date")]
        public string SendingDate { get; set; }

        [JsonProperty("billing_address")]
        public string BillingAddress { get; set; }

        [JsonProperty("delivery_time")]
        public string DeliveryTime { get; set; }

        [JsonProperty("delivery_date")]
        public string DeliveryDate { get; set; }

        [JsonProperty("payment_method_id")]
        public string PaymentMethodId { get; set; }

        /// <summary>
        /// Held as text; SaveOrderTransaction treats an empty value or 0000-00-00 as no payment
        /// date.
        /// </summary>
        [JsonProperty("payment_date")]
        public string PaymentDate { get; set; }

        [JsonProperty("payment_method")]
        public string PaymentMethod { get; set; }

        [JsonProperty("session_id")]
        public string SessionId { get; set; }

        [JsonProperty("total")]
        public string Total { get; set; }

        [JsonProperty("access_code")]
        public string AccessCode { get; set; }

        [JsonProperty("shipment_integrator")]
        public string ShipmentIntegrator { get; set; }

        [JsonProperty("modified")]
        public DateTime Modified { get; set; }

        /// <summary>
        /// Nullable, unlike Date and Modified, so SaveShippingInfo can store no delivery deadline
        /// when the value is absent.
        /// </summary>
        [JsonProperty("estimated_delivery_date")]
        public DateTime? EstimatedDeliveryDate { get; set; }

        [JsonProperty("is_traceable")]
        public string IsTraceable { get; set; }

        [JsonProperty("external_code")]
        public string ExternalCode { get; set; }

        [JsonProperty("tracking_url")]
        public string TrackingUrl { get; set; }

        /// <summary>
        /// Kept as a string; SaveOrder treats only "1" as paid.
        /// </summary>
        [JsonProperty("has_payment")]
        public string HasPayment { get; set; }

        [JsonProperty("has_shipment")]
        public string HasShipment { get; set; }

        [JsonProperty("has_invoice")]
        public string HasInvoice { get; set; }

        [JsonProperty("total_comission_user")]
        public string TotalComissionUser { get; set; }

        [JsonProperty("total_comission")]
        public string TotalComission { get; set; }

        [JsonProperty("OrderStatus")]
        public OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// Each element wraps its product under its own ProductsSold key; SaveOrder stores the
        /// array length as the item count and SaveOrderItems writes one row per element.
        /// </summary>
        [JsonProperty("ProductsSold")]
        public ProductSold[] ProductsSold { get; set; }

        /// <summary>
        /// Only the first transaction's TransactionId is used by the repository, and null is bound
        /// when this array is null or empty.
        /// </summary>
        [JsonProperty("OrderTransactions")]
        public OrderTransaction[] OrderTransactions { get; set; }
    }
}
