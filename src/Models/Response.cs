/*
 * Maps the id, message, code, url and name fields of a platform JSON reply through
 * Newtonsoft.Json, and keeps each one as a string.
 */
using Newtonsoft.Json;

namespace EcommerceTray.Models
{
	public class Response
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("message")]
		public string Message { get; set; }

		[JsonProperty("code")]
		public string Code { get; set; }

		[JsonProperty("url")]
		public string Url { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }
	}
}
