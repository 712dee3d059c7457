/*
 * Extends the platform Switch with two bindable colour properties, one for the off state and one
 * for the on state; both default to Color.Default, so they can be set from XAML, styles or
 * bindings.
 */
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.ToggleButtons
{
    public class CustomSwitch : Switch
    {
        public static readonly BindableProperty SwitchOffColorProperty = BindableProperty.Create("SwitchOffColor", typeof(Color), typeof(CustomSwitch), Color.Default);

        public Color SwitchOffColor
        {
            get => (Color)GetValue(SwitchOffColorProperty);
            set => SetValue(SwitchOffColorProperty, value);
        }

        public static readonly BindableProperty SwitchOnColorProperty = BindableProperty.Create("SwitchOnColor", typeof(Color), typeof(CustomSwitch), Color.Default);

        public Color SwitchOnColor
        {
            get => (Color)GetValue(SwitchOnColorProperty);
            set => SetValue(SwitchOnColorProperty, value);
        }
    }
}
