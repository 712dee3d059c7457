/*
 * A sequence of PictureData read from the JSON key Photos, together with the inherited Status and
 * ErrorCode.
 */
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetProjectPicturesResult : AuthenticationBaseResult
	{
		[JsonProperty("Photos")]
		public IEnumerable<PictureData> ProjectPictures { get; set; }
	}
}
