using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InvitedCompanyPicturesView : PageView
	{
		public InvitedCompanyPicturesView ()
		{
			// Builds the read-only picture grid; a tap opens the picture without its actions.
			InitializeComponent ();
		}
	}
}
