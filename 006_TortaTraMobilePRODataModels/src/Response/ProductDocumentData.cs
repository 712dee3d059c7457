/*
 * Document metadata with the same JSON key mapping as DocumentData (DokType, Extension, TypeName)
 * but without RevisionDate.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class ProductDocumentData
	{
		[JsonProperty("DokType")]
		public string DocumentType { get; set; }
		[JsonProperty("Extension")]
		public string FileExtension { get; set; }
		public int KortId { get; set; }
		public string Name { get; set; }
		public string Path { get; set; }
		[JsonProperty("TypeName")]
		public string Type { get; set; }
	}
}
