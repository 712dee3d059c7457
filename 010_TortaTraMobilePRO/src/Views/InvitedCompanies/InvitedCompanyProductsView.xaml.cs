using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitedCompanyProductsView : PageView
    {
        public InvitedCompanyProductsView()
        {
            // Builds the XAML; the cells reach the page's commands through MainContentGrid.
            InitializeComponent();
        }
    }
}
