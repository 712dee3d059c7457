/*
 * Holds a manufacturer name under the JSON key Name.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class ManufacturerData
	{
		[JsonProperty("Name")]
		public string Name { get; set; }
	}
}
