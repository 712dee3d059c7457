/*
 * Location list read from the JSON key WorkplaceLocationData, alongside the inherited Status and
 * ErrorCode.
 */
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetProjectLocationDataResult : AuthenticationBaseResult
	{
		[JsonProperty("WorkplaceLocationData")]
		public List<ProjectLocationData> ProjectLocationData { get; set; }
	}
}
