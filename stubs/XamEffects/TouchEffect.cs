// Stands in for XamEffects' TouchEffect, which is not served. XAML sets xe:TouchEffect.Color (also
// from a Style Setter) and ProductBitsView calls TouchEffect.SetColor: the colour a view flashes
// when touched. The value is kept.
using Xamarin.Forms;

namespace XamEffects
{
    /// <summary>
    /// The touch highlight colour of a view.
    /// </summary>
    public static class TouchEffect
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(TouchEffect), Color.Default);

        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);

        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);
    }
}
