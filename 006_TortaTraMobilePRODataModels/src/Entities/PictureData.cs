using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	/// <summary>
	/// Project picture as the API returns it; the URLs are absolute.
	/// </summary>
	public class PictureData
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("imageUrl")]
		public string ImageUrl { get; set; }

		[JsonProperty("thumbnailUrl")]
		public string ThumbnailUrl { get; set; }

		[JsonProperty("isForCurrentWorkplace")]
		public bool IsForCurrentWorkplace { get; set; }
	}
}
