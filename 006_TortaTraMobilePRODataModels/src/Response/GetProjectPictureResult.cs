/*
 * One PictureData read from the JSON key Photo, plus the inherited status fields.
 */
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetProjectPictureResult : AuthenticationBaseResult
	{
		[JsonProperty("Photo")]
		public PictureData ProjectPicture { get; set; }
	}
}
