/*
 * Document metadata for Json.NET. DocumentType, FileExtension and Type read the JSON keys DokType,
 * Extension and TypeName. RevisionDate is nullable, so a JSON null stays null.
 */
using System;
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class DocumentData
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
        public DateTime? RevisionDate { get; set; }
    }
}
