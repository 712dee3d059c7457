using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitedCompanyLocationsPage : ContentPage
    {
        public InvitedCompanyLocationsPage()
        {
            InitializeComponent();
        }
    }
}
