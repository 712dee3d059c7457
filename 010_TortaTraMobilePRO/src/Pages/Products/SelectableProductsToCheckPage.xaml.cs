using TortaTra.Mobile.PRO.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProductsToCheckPage : SearchPage
    {
        public SelectableProductsToCheckPage()
        {
            // Each row's check button hands the product's distributor id to the view model, which
            // sends it to the check page.
            InitializeComponent();
        }
    }
}
