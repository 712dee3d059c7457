/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductRequestFormPage : ContentPage
    {
        public ProductRequestFormPage()
        {
            // Builds the XAML-declared elements, so named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
