/*
 * One SimpleProjectData read from the JSON key Workplace, plus the inherited status fields.
 */
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetProjectResult : AuthenticationBaseResult
	{
		[JsonProperty("Workplace")]
		public SimpleProjectData Project { get; set; }
	}
}
