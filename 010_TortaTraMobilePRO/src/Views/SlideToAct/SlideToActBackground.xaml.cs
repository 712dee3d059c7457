/*
 * Exposes four CircleButton controls from the XAML layout as read-only properties, so other views
 * can reach the buttons once the constructor has loaded the markup.
 */
using TortaTra.Mobile.PRO.Views.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.SlideToAct
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SlideToActBackground : ContentView
    {
        public CircleButton LeftButton => leftButton;

        public CircleButton LeftHoverButton => leftHoverButton;

        public CircleButton RightButton => rightButton;

        public CircleButton RightHoverButton => rightHoverButton;

        public SlideToActBackground()
        {
            // Assigns the named button fields from the XAML; the properties return null until this
            // runs.
            InitializeComponent();
        }
    }
}
