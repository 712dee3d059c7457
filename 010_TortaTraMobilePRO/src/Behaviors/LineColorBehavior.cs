using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Behaviors
{
    /// <summary>
    /// The colour of the line under an input view, e.g. the error colour while its value is not
    /// valid; the phone's renderer draws it, here the value is kept.
    /// </summary>
    public static class LineColorBehavior
    {
        public static readonly BindableProperty LineColorProperty =
            BindableProperty.CreateAttached("LineColor", typeof(Color), typeof(LineColorBehavior), Color.Default);

        public static Color GetLineColor(BindableObject view) => (Color)view.GetValue(LineColorProperty);

        public static void SetLineColor(BindableObject view, Color value) => view.SetValue(LineColorProperty, value);
    }
}
