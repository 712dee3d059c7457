using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InviteCompanySearchView : ContentPage
	{
		public InviteCompanySearchView ()
		{
			// The search entry hands its text to the page's SearchCommand.
			InitializeComponent ();
		}
	}
}
