/*
 * Holds one latitude and longitude pair as doubles, with no range checks.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class Coordinates
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
