/*
 * Code-behind for a Xamarin.Forms page whose whole layout comes from its XAML, compiled at build
 * time.
 */
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyPage : ContentPage
    {
        public PrivacyPolicyPage()
        {
            // Builds the XAML-declared controls, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
