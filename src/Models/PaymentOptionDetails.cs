namespace EcommerceTray.Models
{
    /// <summary>
    /// Entry of a product's "payment_option_details" array; no member of it is read.
    /// </summary>
    public class PaymentOptionDetails
    {
    }
}
