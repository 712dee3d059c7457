/*
 * One non-compliance entry: Code reads the JSON key Item and Description reads Name, plus a filter
 * id and a filter label.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class NonComplianceItemData
	{
		[JsonProperty("Item")]
		public string Code { get; set; }

		[JsonProperty("Name")]
		public string Description { get; set; }

		public int FilterId { get; set; }

		public string Filter { get; set; }
	}
}
