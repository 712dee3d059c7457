// Stands in for Xamarin.Forms.Maps' Distance, which is not served. MapView makes one from meters
// (new Distance(100)) and from kilometers (Distance.FromKilometers).
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A length on the map, kept in meters.
    /// </summary>
    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }
}
