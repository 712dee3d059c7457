/*
 * Latitude and longitude pair as doubles, used by AccountData.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class Coordinates
	{
		public double Latitude { get; set; }

		public double Longitude { get; set; }
	}
}
