/*
 * Groups a product's trade name, read from the JSON key SDSTradeName, with its non-compliance
 * items and a comment.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class NonComplianceDetailsData
	{
		[JsonProperty("SDSTradeName")]
		public string TradeName { get; set; }

		public IEnumerable<NonComplianceItemData> Items { get; set; }

        public string Comment { get; set; }
	}
}
