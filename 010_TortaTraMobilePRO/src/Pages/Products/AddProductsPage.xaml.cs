/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddProductsPage : ContentPage
    {
        public AddProductsPage()
        {
            // Builds the XAML-declared controls, which are unavailable before this call.
            InitializeComponent();
        }
    }
}
