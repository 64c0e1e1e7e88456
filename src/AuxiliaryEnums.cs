/*
 * Groups the integer codes used for flags and kinds as nested enums of one class, so callers write
 * AuxiliaryEnums.X.Y and cast to int where the number itself is needed, as the product sync does
 * for category levels.
 */
namespace EcommerceTray
{
    public class AuxiliaryEnums
    {
        public enum AcceptanceTerms
        {
            NoAcceptanceTerms = 0,
            HasAcceptanceTerms = 1
        }

        /// <summary>
        /// Nested enums with no access modifier are private to AuxiliaryEnums, so only the ones
        /// marked public, such as CategorySubCategory, CreateOrEdit and TypeOfProcess, can be named
        /// from other classes.
        /// </summary>
        enum AddressType
        {
            PaymentType = 0,
            ShippingAddress = 1
        }

        enum ArquiveType
        {
            ZPL2 = 0,
            PDF = 1
        }

        enum BuyTogether
        {
            NoBuyTogether = 0,
            HasBuyTogether = 1
        }

        /// <summary>
        /// Starts at 1, not 0; its int value goes to the category lookup to tell a top-level
        /// category from a lower level.
        /// </summary>
        public enum CategorySubCategory
        {
            Category = 1,
            SubCategory = 2
        }

        enum ClientBlocked
        {
            NotBlocked = 0,
            Blocked = 1
        }

        public enum CreateOrEdit
        {
            Create = 1,
            Edit = 2
        }

        enum FreeShipping
        {
            NotFreeShipping = 0,
            FreeShipping = 1
        }

        enum Gender
        {
            Masculine = 0,
            Feminine = 1
        }

        public enum HotProduct
        {
            Normal = 0,
            Hot = 1
        }

        enum OrderSent
        {
            OrderNotSent = 0,
            OrderSent = 1
        }

        enum OrderStatus
        {
            DefaultStatus = 0,
            AdditionalStatus = 1,
        }

        enum PeopleType
        {
            Physical = 0,
            Juridical = 1
        }

        public enum ProductAvailable
        {
            UnavailableProduct = 0,
            AvailableProduct = 1
        }

        /// <summary>
        /// Unlike the other on/off pairs here, 0 means Released and 1 means NotReleased.
        /// </summary>
        public enum ProductReleased
        {
            Released = 0,
            NotReleased = 1
        }

        public enum ProductSubProduct
        {
            Product = 1,      
            SubProduct = 2
        }

        public enum ProductVariation
        {
            NoVariation = 0,
            HasVariation = 1
        }

        enum PromotionalProduct
        {
            NotPromotional = 0,
            Promotional = 1
        }

        public enum TypeOfProcess
        {
            Stock = 1,
            Price = 2,
            Product = 3
        }

        public enum VirtualProduct
        {
            Normal = 0,
            Virtual = 1
        }
    }
}
