/*
 * Defines the Newtonsoft.Json data shapes for parts of the remote API's responses: order status,
 * order transactions, product metatags, the full product record with its variants and custom
 * properties, and a reduced order list. The JsonProperty attributes map JSON keys to properties,
 * so renaming a C# property leaves the wire format unchanged, while editing a key string changes
 * what is read and written. Most values are declared as strings, so numbers, flags and dates are
 * held as unparsed text. The reduced order nests as orders, then order, then the order values,
 * which link to OrderStatus, OrderTransaction and sold product records.
 */
using System;
using EcommerceTray.Models;

namespace ECommerceTray.Models
{
    /// <summary>
    /// Status record attached to an order. Every field is a string, so even values such as
    /// show_backoffice and allow_edit_order hold whatever text the API sends and are not turned
    /// into booleans.
    /// </summary>
    public class OrderStatus
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("default")]
        public string Default { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty("show_backoffice")]
        public string ShowBackoffice { get; set; }

        [Newtonsoft.Json.JsonProperty("allow_edit_order")]
        public string AllowEditOrder { get; set; }

        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("status")]
        public string Status { get; set; }

        [Newtonsoft.Json.JsonProperty("show_status_central")]
        public string ShowStatusCentral { get; set; }

        [Newtonsoft.Json.JsonProperty("background")]
        public string Background { get; set; }

        [Newtonsoft.Json.JsonProperty("display_name")]
        public string DisplayName { get; set; }

        [Newtonsoft.Json.JsonProperty("font_color")]
        public string FontColor { get; set; }
    }

    /// <summary>
    /// Only transaction_id is mapped, and Newtonsoft ignores unmapped members by default, so other
    /// keys in a transaction object are dropped when it is read.
    /// </summary>
    public class OrderTransaction
    {
        [Newtonsoft.Json.JsonProperty("transaction_id")]
        public string TransactionId { get; set; }
    }

    /// <summary>
    /// Holds one type/content pair from a product's metatag array, and a product can carry several
    /// of these through ProductValues.Metatag.
    /// </summary>
    public class MetatagProduct
    {
        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty("content")]
        public string Content { get; set; }
    }

    /// <summary>
    /// Retorno de um produto da requisição sobre produtos
    /// </summary>
    public class ProductValues
    {
        /// <summary>
        /// Modified, ActivationDate and the other date fields are strings, so no date parsing or
        /// time zone conversion happens when they are read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("modified")]
        public string Modified { get; set; }

        [Newtonsoft.Json.JsonProperty("ean")]
        public string Ean { get; set; }

        /// <summary>
        /// Flags such as is_kit, hot and has_variation stay as strings, so any test against them
        /// has to compare the exact text received.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("is_kit")]
        public string IsKit { get; set; }

        [Newtonsoft.Json.JsonProperty("slug")]
        public string Slug { get; set; }

        [Newtonsoft.Json.JsonProperty("ncm")]
        public string Ncm { get; set; }

        [Newtonsoft.Json.JsonProperty("activation_date")]
        public string ActivationDate { get; set; }

        [Newtonsoft.Json.JsonProperty("deactivation_date")]
        public string DeactivationDate { get; set; }

        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("title")]
        public string Title { get; set; }

        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("description_small")]
        public string DescriptionSmall { get; set; }

        /// <summary>
        /// Price, cost price and promotional price are nullable decimals. A JSON null or a missing
        /// key leaves null, and a value such as 19.90 is held exactly with no binary rounding.
        /// DollarCostPrice, by contrast, is a string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("price")]
        public decimal? Price { get; set; }

        [Newtonsoft.Json.JsonProperty("cost_price")]
        public decimal? CostPrice { get; set; }

        [Newtonsoft.Json.JsonProperty("dollar_cost_price")]
        public string DollarCostPrice { get; set; }

        /// <summary>
        /// Nothing in this class ties PromotionalPrice to StartPromotion and EndPromotion; those
        /// dates are plain strings.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("promotional_price")]
        public decimal? PromotionalPrice { get; set; }

        [Newtonsoft.Json.JsonProperty("start_promotion")]
        public string StartPromotion { get; set; }

        [Newtonsoft.Json.JsonProperty("end_promotion")]
        public string EndPromotion { get; set; }

        [Newtonsoft.Json.JsonProperty("brand")]
        public string Brand { get; set; }

        [Newtonsoft.Json.JsonProperty("brand_id")]
        public string BrandId { get; set; }

        [Newtonsoft.Json.JsonProperty("model")]
        public string Model { get; set; }

        /// <summary>
        /// Weight and the three dimensions are strings with no unit attached in this model.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("weight")]
        public string Weight { get; set; }

        [Newtonsoft.Json.JsonProperty("length")]
        public string Length { get; set; }

        [Newtonsoft.Json.JsonProperty("width")]
        public string Width { get; set; }

        [Newtonsoft.Json.JsonProperty("height")]
        public string Height { get; set; }

        /// <summary>
        /// Stock is a string while MinimumStock below is a long, so comparing them needs an
        /// explicit parse of Stock.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stock")]
        public string Stock { get; set; }

        [Newtonsoft.Json.JsonProperty("category_id")]
        public string CategoryId { get; set; }

        [Newtonsoft.Json.JsonProperty("available")]
        public string Available { get; set; }

        [Newtonsoft.Json.JsonProperty("availability")]
        public string Availability { get; set; }

        [Newtonsoft.Json.JsonProperty("availability_days")]
        public string AvailabilityDays { get; set; }

        [Newtonsoft.Json.JsonProperty("reference")]
        public string Reference { get; set; }

        [Newtonsoft.Json.JsonProperty("hot")]
        public string Hot { get; set; }

        [Newtonsoft.Json.JsonProperty("release")]
        public string Release { get; set; }

        [Newtonsoft.Json.JsonProperty("additional_button")]
        public string AdditionalButton { get; set; }

        [Newtonsoft.Json.JsonProperty("has_variation")]
        public string HasVariation { get; set; }

        [Newtonsoft.Json.JsonProperty("has_acceptance_terms")]
        public string HasAcceptanceTerms { get; set; }

        [Newtonsoft.Json.JsonProperty("has_buy_together")]
        public string HasBuyTogether { get; set; }

        /// <summary>
        /// This key is the capitalised ProductImage, unlike the snake_case keys around it. It is
        /// written out exactly as given, though Newtonsoft also matches keys case-insensitively
        /// when reading.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ProductImage")]
        public ProductImage[] ProductImage { get; set; }

        [Newtonsoft.Json.JsonProperty("image")]
        public string Image { get; set; }

        [Newtonsoft.Json.JsonProperty("rating")]
        public string Rating { get; set; }

        [Newtonsoft.Json.JsonProperty("count_rating")]
        public string CountRating { get; set; }

        [Newtonsoft.Json.JsonProperty("quantity_sold")]
        public string QuantitySold { get; set; }

        [Newtonsoft.Json.JsonProperty("url")]
        public Number Url { get; set; }

        [Newtonsoft.Json.JsonProperty("created")]
        public string Created { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence over the JsonProperty name, so Properties is never read from
        /// or written to JSON through this class and stays null after deserialization unless code
        /// sets it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Newtonsoft.Json.JsonProperty("Properties")]
        public Properties Properties { get; set; }

        [Newtonsoft.Json.JsonProperty("payment_option")]
        public string PaymentOption { get; set; }

        [Newtonsoft.Json.JsonProperty("payment_option_details")]
        public PaymentOptionDetails[] PaymentOptionDetails { get; set; }

        /// <summary>
        /// Category ids are kept as string arrays. A JSON null or a missing key leaves the array
        /// null, not empty, so check it before iterating.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("related_categories")]
        public string[] RelatedCategories { get; set; }

        [Newtonsoft.Json.JsonProperty("release_date")]
        public string ReleaseDate { get; set; }

        [Newtonsoft.Json.JsonProperty("shortcut")]
        public string Shortcut { get; set; }

        [Newtonsoft.Json.JsonProperty("virtual_product")]
        public string VirtualProduct { get; set; }

        /// <summary>
        /// This is the only non-nullable number in the product. A missing key leaves 0 and a
        /// numeric string such as "5" is converted, but a JSON null fails deserialization of the
        /// whole product because null can't be stored in a long.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("minimum_stock")]
        public long MinimumStock { get; set; }

        [Newtonsoft.Json.JsonProperty("minimum_stock_alert")]
        public string MinimumStockAlert { get; set; }

        [Newtonsoft.Json.JsonProperty("free_shipping")]
        public string FreeShipping { get; set; }

        [Newtonsoft.Json.JsonProperty("video")]
        public string Video { get; set; }

        [Newtonsoft.Json.JsonProperty("metatag")]
        public MetatagProduct[] Metatag { get; set; }

        [Newtonsoft.Json.JsonProperty("payment_option_html")]
        public string PaymentOptionHtml { get; set; }

        [Newtonsoft.Json.JsonProperty("upon_request")]
        public string UponRequest { get; set; }

        [Newtonsoft.Json.JsonProperty("available_for_purchase")]
        public string AvailableForPurchase { get; set; }

        [Newtonsoft.Json.JsonProperty("all_categories")]
        public string[] AllCategories { get; set; }

        /// <summary>
        /// The ten picture_source keys use NullValueHandling.Ignore. When serializing, a null one
        /// is left out of the JSON instead of written as null, and a JSON null on read leaves the
        /// property untouched.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("picture_source_1", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource1 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_2", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource2 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_3", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource3 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_4", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource4 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_5", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource5 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_6", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource6 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_7", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource7 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_8", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource8 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_9", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource9 { get; set; }

        [Newtonsoft.Json.JsonProperty("picture_source_10", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PictureSource10 { get; set; }

        /// <summary>
        /// Each variant is mapped by its id only, and any other keys in a variant object are
        /// dropped when it is read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Variant")]
        public ProductVariant[] Variant { get; set; }

        [Newtonsoft.Json.JsonProperty("AdditionalInfos")]
        public AdditionalInfos[] AdditionalInfos { get; set; }
    }

    public class ProductVariant
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }

    }

    /// <summary>
    /// Maps custom property keys that aren't valid C# identifiers, one with an accented letter and
    /// one with a space, onto Genero and IndicadoPara, each an array of strings. ProductValues
    /// marks its Properties member JsonIgnore, so these names only take effect when a Properties
    /// instance is serialized on its own.
    /// </summary>
    public class Properties
    {
        [Newtonsoft.Json.JsonProperty("Gênero")]
        public string[] Genero { get; set; }

        [Newtonsoft.Json.JsonProperty("Indicado Para")]
        public string[] IndicadoPara { get; set; }
    }

    #region Seção de retorno do pedido REDUZIDO
    /// <summary>
    /// Top level of the reduced order response. JSON shaped like {"orders":[{"order":{...}}]}
    /// yields Orders[0].OrderValues holding the first order's fields, and a missing orders key
    /// leaves Orders null.
    /// </summary>
    public class SimpleOrderList
    {
        [Newtonsoft.Json.JsonProperty("orders")]
        public SimpleOrder[] Orders { get; set; }
    }

    /// <summary>
    /// This wrapper is needed because each array element nests the order under an order key instead
    /// of holding the fields directly.
    /// </summary>
    public class SimpleOrder
    {
        [Newtonsoft.Json.JsonProperty("order")]
        public SimpleOrderValues OrderValues { get; set; }
    }

    /// <summary>
    /// Only the id is taken from the order's CustomerAddress object.
    /// </summary>
    public class SimpleCustomerAddress
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// Mostly strings, including totals, discount, shipment value and commissions, so sums such as
    /// partial_total plus shipment_value need explicit parsing. Date is the one DateTime.
    /// </summary>
    public class SimpleOrderValues
    {
        [Newtonsoft.Json.JsonProperty("CustomerAddress")]
        public SimpleCustomerAddress CustomerAddress { get; set; }
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }
        [Newtonsoft.Json.JsonProperty("status")]
        public string Status { get; set; }
        /// <summary>
        /// Non-nullable DateTime: a missing key leaves DateTime.MinValue, and a JSON null or
        /// unparseable text fails deserialization of the order. Hour is kept apart as a string, so
        /// date and time have to be combined separately.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("date")]
        public DateTime Date { get; set; }
        [Newtonsoft.Json.JsonProperty("hour")]
        public string Hour { get; set; }
        /// <summary>
        /// Together with Id this gives the customerId and orderId string pair that
        /// CustomerHandler.SaveCustomer accepts.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("customer_id")]
        public string CustomerId { get; set; }
        [Newtonsoft.Json.JsonProperty("partial_total")]
        public string PartialTotal { get; set; }
        [Newtonsoft.Json.JsonProperty("taxes")]
        public string Taxes { get; set; }
        [Newtonsoft.Json.JsonProperty("client_ip")]
        public string ClientIp { get; set; }
        [Newtonsoft.Json.JsonProperty("discount")]
        public string Discount { get; set; }
        [Newtonsoft.Json.JsonProperty("point_sale")]
        public string PointSale { get; set; }
        [Newtonsoft.Json.JsonProperty("shipment")]
        public string Shipment { get; set; }
        [Newtonsoft.Json.JsonProperty("shipment_value")]
        public string ShipmentValue { get; set; }
        [Newtonsoft.Json.JsonProperty("shipment_date")]
        public string ShipmentDate { get; set; }
        [Newtonsoft.Json.JsonProperty("delivered")]
        public string Delivered { get; set; }
        [Newtonsoft.Json.JsonProperty("store_note")]
        public string StoreNote { get; set; }
        [Newtonsoft.Json.JsonProperty("customer_note")]
        public string CustomerNote { get; set; }
        [Newtonsoft.Json.JsonProperty("partner_id")]
        public string PartnerId { get; set; }
        [Newtonsoft.Json.JsonProperty("discount_coupon")]
        public string DiscountCoupon { get; set; }
        [Newtonsoft.Json.JsonProperty("payment_method_rate")]
        public string PaymentMethodRate { get; set; }
        [Newtonsoft.Json.JsonProperty("payment_form")]
        public string PaymentForm { get; set; }
        [Newtonsoft.Json.JsonProperty("installment")]
        public string Installment { get; set; }
        [Newtonsoft.Json.JsonProperty("value_1")]
        public string Value1 { get; set; }
        [Newtonsoft.Json.JsonProperty("sending_code")]
        public string SendingCode { get; set; }
        [Newtonsoft.Json.JsonProperty("sending_date")]
        public string SendingDate { get; set; }
        [Newtonsoft.Json.JsonProperty("billing_address")]
        public string BillingAddress { get; set; }
        [Newtonsoft.Json.JsonProperty("delivery_time")]
        public string DeliveryTime { get; set; }
        [Newtonsoft.Json.JsonProperty("delivery_date")]
        public string DeliveryDate { get; set; }
        [Newtonsoft.Json.JsonProperty("payment_method_id")]
        public string PaymentMethodId { get; set; }
        [Newtonsoft.Json.JsonProperty("payment_date")]
        public string PaymentDate { get; set; }
        [Newtonsoft.Json.JsonProperty("payment_method")]
        public string PaymentMethod { get; set; }
        [Newtonsoft.Json.JsonProperty("session_id")]
        public string SessionId { get; set; }
        [Newtonsoft.Json.JsonProperty("total")]
        public string Total { get; set; }
        [Newtonsoft.Json.JsonProperty("access_code")]
        public string AccessCode { get; set; }
        [Newtonsoft.Json.JsonProperty("shipment_integrator")]
        public string ShipmentIntegrator { get; set; }
        [Newtonsoft.Json.JsonProperty("is_traceable")]
        public string IsTraceable { get; set; }
        [Newtonsoft.Json.JsonProperty("external_code")]
        public string ExternalCode { get; set; }
        [Newtonsoft.Json.JsonProperty("tracking_url")]
        public string TrackingUrl { get; set; }
        /// <summary>
        /// The has_payment, has_shipment and has_invoice values are strings like the product flags,
        /// not booleans.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("has_payment")]
        public string HasPayment { get; set; }
        [Newtonsoft.Json.JsonProperty("has_shipment")]
        public string HasShipment { get; set; }
        [Newtonsoft.Json.JsonProperty("has_invoice")]
        public string HasInvoice { get; set; }
        /// <summary>
        /// Reads match the key strings total_comission_user and total_comission by their exact
        /// spelling, so altering either key stops the value from being filled.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("total_comission_user")]
        public string TotalComissionUser { get; set; }
        [Newtonsoft.Json.JsonProperty("total_comission")]
        public string TotalComission { get; set; }
        /// <summary>
        /// The order's nested status object is parsed into the OrderStatus class at the top of this
        /// file.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("OrderStatus")]
        public OrderStatus OrderStatus { get; set; }
        /// <summary>
        /// The qualified name selects ProductValues from the ECommerceTray namespace over the
        /// ProductValues declared in ECommerceTray.Models above, so edits to the class above don't
        /// change how sold products are read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ProductsSold")]
        public ECommerceTray.ProductValues[] ProductsSold { get; set; }
        /// <summary>
        /// Each transaction is reduced to its transaction_id, as defined by OrderTransaction.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("OrderTransactions")]
        public OrderTransaction[] OrderTransactions { get; set; }
    }
    #endregion
}
