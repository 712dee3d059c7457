/*
 * Code-behind for a XAML-compiled content page; construction only loads the markup-defined layout.
 */
using TortaTra.Mobile.PRO.ViewModels.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDealerPage : ContentPage
    {
        public ProductDealerPage()
        {
            // Without this call, the page shows no XAML content and its named elements stay null.
            InitializeComponent();
        }

    }
}
