/*
 * Code-behind for a Xamarin.Forms page whose content is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitedCompanyAggregatePage : ContentPage
    {
        public InvitedCompanyAggregatePage()
        {
            // Builds the XAML-defined content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
