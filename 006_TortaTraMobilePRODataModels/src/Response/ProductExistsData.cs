/*
 * Reads the JSON key m_Item1 into CountryIndex and m_Item2 into ProductDistributorId, the reverse
 * of the order in which they are declared.
 */
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class ProductExistsData
	{
		[JsonProperty("m_Item2")]
		public int ProductDistributorId { get; set; }

		[JsonProperty("m_Item1")]
		public CountryIndex CountryIndex { get; set; }
	}
}
