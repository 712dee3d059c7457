using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	/// <summary>
	/// Result of the operation UploadPhoto()
	/// </summary>
	public class UploadImageResult : AuthenticationBaseResult
	{
		/// <summary>
		/// ID of photo object.
		/// </summary>
		[JsonProperty("PhotoId")]
		public int Id { get; set; }
	}
}
