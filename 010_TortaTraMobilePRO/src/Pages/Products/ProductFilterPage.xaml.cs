/*
 * Code-behind for a Xamarin.Forms page defined wholly by its compiled XAML, with no logic of its
 * own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductFilterPage : ContentPage
    {
        public ProductFilterPage()
        {
            InitializeComponent();
        }
    }
}
