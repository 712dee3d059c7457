/*
 * Code-behind for a XAML-defined class, compiled at build time, that only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage
    {
        public AboutPage()
        {
            // Creates the elements declared in XAML; named fields stay null until this runs.
            InitializeComponent();
        }
    }
}
