/*
 * Picture ids read from the JSON key PhotoIds, plus the inherited status fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetProjectPictureIdsResult : AuthenticationBaseResult
	{
		[JsonProperty("PhotoIds")]
		public IEnumerable<int> PictureIds { get; set; }
	}
}
