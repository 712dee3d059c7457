/*
 * Code-behind that only builds this page from its compiled XAML.
 */
using TortaTra.Mobile.PRO.Extensions.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TortaTra.Mobile.PRO.Pages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            // The build generates InitializeComponent from the XAML; without this call the page
            // would show no content.
            this.InitializeComponent();
        }
    }
}
