/*
 * Integer id read from the JSON key TempProductId, plus the status fields.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetTempProductIdResult : AuthenticationBaseResult
	{
		[JsonProperty("TempProductId")]
		public int Id { get; set; }
	}
}
