/*
 * Project summary with an id, a name, address parts and a ProjectIds string. Json.NET maps each
 * property to a lowercase camelCase key.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class ProjectInfoData
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("projectIds")]
		public string ProjectIds { get; set; }

		[JsonProperty("address")]
		public string Address { get; set; }

		[JsonProperty("city")]
		public string City { get; set; }

		[JsonProperty("postcode")]
		public string Postcode { get; set; }
	}
}
