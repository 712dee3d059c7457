// Stands in for Xamarin.Forms.Maps' Position, which is not served. MapView builds it from a
// latitude and a longitude; MappingService reads both back from geocoded positions.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A point on the earth, in degrees.
    /// </summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
