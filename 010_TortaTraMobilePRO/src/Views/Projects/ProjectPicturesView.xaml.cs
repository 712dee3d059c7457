/*
 * Code-behind for a page derived from PageView, compiled from XAML at build time, whose
 * constructor only loads that markup.
 */
using TortaTra.Mobile.PRO.Views.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TortaTra.Mobile.PRO.Behaviors;
using TortaTra.Mobile.PRO.Extensions.Markup;

using TortaTra.Mobile.PRO.Views.GridViews;
using TortaTra.Mobile.PRO.Views.Images;

using TortaTra.Mobile.PRO.Views.FloatingAction;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Views.Projects
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProjectPicturesView : PageView
	{
		public ProjectPicturesView ()
		{
			// InitializeComponent builds the elements declared in the XAML, so any added code that
			// touches named elements must run after this call.
			InitializeComponent ();
		}
	}
}
