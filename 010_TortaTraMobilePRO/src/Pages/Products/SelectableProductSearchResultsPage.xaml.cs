using TortaTra.Mobile.PRO.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProductSearchResultsPage : SearchPage
    {
        public SelectableProductSearchResultsPage()
        {
            // Shared by the search and the scan results for adding products; the scan results
            // bring their list in ready and offer no search command.
            InitializeComponent();
        }
    }
}
