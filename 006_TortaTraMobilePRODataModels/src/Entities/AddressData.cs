/*
 * Address fields for Json.NET, mapped to the lowercase JSON keys city, postcode and address.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class AddressData
	{
		[JsonProperty("city")]
		public string City { get; set; }

		[JsonProperty("postcode")]
		public string Postcode { get; set; }

		[JsonProperty("address")]
		public string Address { get; set; }
	}
}
