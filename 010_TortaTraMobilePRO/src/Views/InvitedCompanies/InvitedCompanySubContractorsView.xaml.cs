/*
 * Code-behind for a page built entirely from its compiled XAML; the constructor only loads that
 * markup.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitedCompanySubContractorsView : PageView
    {
        public InvitedCompanySubContractorsView()
        {
            InitializeComponent();
        }
    }
}
