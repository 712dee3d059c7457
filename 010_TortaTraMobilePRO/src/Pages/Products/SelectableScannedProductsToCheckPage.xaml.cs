using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableScannedProductsToCheckPage : ContentPage
    {
        public SelectableScannedProductsToCheckPage()
        {
            // The scanned products come in ready through the view model; a row's check button
            // picks one for the check page.
            InitializeComponent();
        }
    }
}
