/*
 * Holds one extra information entry read from JSON by Json.NET, with each property mapped to a
 * snake_case key by its JsonProperty attribute. Every value, flags and lengths such as required,
 * active and max_length included, is kept as a string, so callers parse it themselves.
 */
using System;
using Newtonsoft.Json;

namespace ECommerceTray.Models
{
    public class AdditionalInfos
    {
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("info_id")]
		public string Info_Id { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }
		
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("display_value")]
		public string Display_Value { get; set; }

		[JsonProperty("required")]
		public string Required { get; set; }

		[JsonProperty("add_total")]
		public string AddTotal { get; set; }

		[JsonProperty("max_length")]
		public string MaxLength { get; set; }
		
		[JsonProperty("value")]
		public string Value { get; set; }

		[JsonProperty("active")]
		public string Active { get; set; }
	
		[JsonProperty("deadline")]
		public string Deadline { get; set; }

		[JsonProperty("height")]
		public string Height { get; set; }
    }
}
