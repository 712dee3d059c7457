/*
 * Latitude and longitude as doubles, used for project and location coordinates.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class GeoAddressData
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
