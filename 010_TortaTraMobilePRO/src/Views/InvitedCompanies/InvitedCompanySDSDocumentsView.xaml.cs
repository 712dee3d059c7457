using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitedCompanySDSDocumentsView : PageView
    {
        public InvitedCompanySDSDocumentsView()
        {
            // Row cells reach the page's commands through MainContentGrid's BindingContext.
            InitializeComponent();
        }
    }
}
