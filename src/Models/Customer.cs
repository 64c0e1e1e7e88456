/*
 * Describes the JSON shapes for customer data and holds no logic. A list holds customers, each
 * wrapped in a "Customer" key, and each customer's addresses are nested under "CustomerAddresses",
 * each wrapped in a "CustomerAddress" key. All values are plain strings.
 */
using Newtonsoft.Json;

namespace EcommerceTray.Models
{
    /// <summary>
    /// Each array element is itself a wrapper object, not the values directly.
    /// </summary>
    public class CustomerList
    {
        [JsonProperty("Customers")]
        public Customer[] Customers { get; set; }
    }

    public class Customer
    {
        [JsonProperty("Customer")]
        public CustomerValues CustomerValues { get; set; }

    }

    /// <summary>
    /// Numeric and flag values such as discount, blocked and credit_limit are kept as strings, so
    /// any conversion is up to the caller.
    /// </summary>
    public class CustomerValues
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("company_name")]
        public string CompanyName { get; set; }
        
        [JsonProperty("rg")]
        public string Rg { get; set; }
        
        [JsonProperty("cnpj")]
        public string Cnpj { get; set; }
        
        [JsonProperty("cpf")]
        public string Cpf { get; set; }
        
        [JsonProperty("type")]
        public string Type { get; set; }
        
        [JsonProperty("email")]
        public string Email { get; set; }
        
        [JsonProperty("gender")]
        public string Gender { get; set; }
        
        [JsonProperty("nickname")]
        public string Nickname { get; set; }
        
        [JsonProperty("phone")]
        public string Phone { get; set; }
        
        [JsonProperty("cellphone")]
        public string Cellphone { get; set; }
        
        /// <summary>
        /// This key is PascalCase, unlike the snake_case keys around it, and each entry carries its
        /// own wrapper.
        /// </summary>
        [JsonProperty("CustomerAddresses")]
        public CustomerAddress[] CustomerAddresses { get; set; }

        [JsonProperty("birth_date")]
        public string BirthDate { get; set; }
        
        [JsonProperty("state_inscription")]
        public string StateInscription { get; set; }
        
        [JsonProperty("reseller")]
        public string Reseller { get; set; }
        
        [JsonProperty("discount")]
        public string Discount { get; set; }
        
        [JsonProperty("blocked")]
        public string Blocked { get; set; }
        
        [JsonProperty("credit_limit")]
        public string CreditLimit { get; set; }
        
        [JsonProperty("indicator_id")]
        public string IndicatorId { get; set; }
        
        [JsonProperty("profile_customer_id")]
        public string ProfileCustomerId { get; set; }
        
        [JsonProperty("newsletter")]
        public string Newsletter { get; set; }
    }

    public class CustomerAddress
    {
        /// <summary>
        /// The JSON key is fixed by the attribute, so renaming the C# property does not change the
        /// wire format.
        /// </summary>
        [JsonProperty("CustomerAddress")]
        public CustomerAdressValues CustomerAdressValues { get; set; }
    }

    /// <summary>
    /// Address fields for one entry. Type and active are kept as raw strings.
    /// </summary>
    public class CustomerAdressValues
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("recipient")]
        public string Recipient { get; set; }
        
        [JsonProperty("address")]
        public string Address { get; set; }
        
        [JsonProperty("zip_code")]
        public string ZipCode { get; set; }
        
        [JsonProperty("number")]
        public string Number { get; set; }
        
        [JsonProperty("complement")]
        public string Complement { get; set; }
        
        [JsonProperty("neighborhood")]
        public string Neighborhood { get; set; }
        
        [JsonProperty("city")]
        public string City { get; set; }
        
        [JsonProperty("state")]
        public string State { get; set; }
        
        [JsonProperty("country")]
        public string Country { get; set; }
        
        [JsonProperty("type")]
        public string Type { get; set; }
        
        [JsonProperty("active")]
        public string Active { get; set; }
    }
}
