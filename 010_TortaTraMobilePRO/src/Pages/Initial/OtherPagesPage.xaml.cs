/*
 * A Xamarin.Forms page whose XAML markup is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Initial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherPagesPage : ContentPage
    {
        public OtherPagesPage()
        {
            // Builds the page's controls from its XAML before any of them can be used.
            InitializeComponent();
        }
    }
}
