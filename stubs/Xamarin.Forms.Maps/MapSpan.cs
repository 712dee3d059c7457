// Stands in for Xamarin.Forms.Maps' MapSpan, which is not served. MapView moves the map to
// MapSpan.FromCenterAndRadius(position, distance).
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A map region: a center and the radius shown around it.
    /// </summary>
    public class MapSpan
    {
        private MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }

        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }
}
