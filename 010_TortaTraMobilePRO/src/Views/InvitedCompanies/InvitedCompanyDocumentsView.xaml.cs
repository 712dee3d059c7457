/*
 * Code-behind for a page built entirely from its compiled XAML, which the constructor loads.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitedCompanyDocumentsView : PageView
    {
        public InvitedCompanyDocumentsView() => InitializeComponent();
    }
}
