/*
 * Company summary with an id, a name and address parts. Json.NET maps each one to a lowercase JSON
 * key such as id or postcode.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class InvitedCompanyInfoData
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("address")]
		public string Address { get; set; }

		[JsonProperty("city")]
		public string City { get; set; }

		[JsonProperty("postcode")]
		public string Postcode { get; set; }
	}
}
