/*
 * New project id read from the JSON key WorkplaceId, plus the status fields.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class ProjectCreationResult : AuthenticationBaseResult
	{
		[JsonProperty("WorkplaceId")]
		public int ProjectId { get; set; }
	}
}
