/*
 * Xamarin.Forms page code-behind that extends SearchPage and adds only loading of its compiled
 * XAML.
 */
using TortaTra.Mobile.PRO.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductScanResultsPage : SearchPage
    {
        public ProductScanResultsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
