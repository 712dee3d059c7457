/*
 * Code-behind for a XAML page built on PageView; its only logic is loading the compiled layout.
 */
using TortaTra.Mobile.PRO.Business.Interfaces;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Data.Models;
using TortaTra.Mobile.PRO.Views.Base;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InvitedCompanySubProjectsView : PageView
    {
        public InvitedCompanySubProjectsView ()
		{
			// Builds the page's controls from the compiled XAML, so named elements exist only
			// after this call.
			InitializeComponent ();
		}
    }
}
