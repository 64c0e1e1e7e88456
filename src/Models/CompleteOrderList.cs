/*
 * Maps an "orders" JSON array to CompleteOrder objects.
 */
using Newtonsoft.Json;

namespace ECommerceTray.Models
{
    public class CompleteOrderList
    {
        [JsonProperty("orders")]
        public CompleteOrder[] Orders { get; set; }
    }
}
