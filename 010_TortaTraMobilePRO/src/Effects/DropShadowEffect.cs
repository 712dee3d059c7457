using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Effects
{
    /// <summary>
    /// A shadow under a view, drawn by the phone's platform effect of the same name; where no
    /// platform draws it, the view shows without it.
    /// </summary>
    public class DropShadowEffect : RoutingEffect
    {
        public float Radius { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }

        public Color Color { get; set; }

        public DropShadowEffect() : base("TortaTra.DropShadowEffect")
        {
        }
    }
}
