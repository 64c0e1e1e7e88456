/*
 * Pairs a type with a value, both serialized under lowercase keys, and sets them together through
 * the constructor.
 */
using Newtonsoft.Json;
using System;

namespace EcommerceTray.Models
{
    public class Sku
    {
        [JsonProperty("type")]
        public string Type;

        [JsonProperty("value")]
        public string Value;

        public Sku(string type, string value)
        {
            Type = type;
            Value = value;
        }
    }
}
