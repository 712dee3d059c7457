// Stands in for Xamarin.Forms.Maps' Pin, which is not served. MapView sets Position and Label.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A labelled marker at a position on the map.
    /// </summary>
    public class Pin
    {
        public Position Position { get; set; }

        public string Label { get; set; }
    }
}
