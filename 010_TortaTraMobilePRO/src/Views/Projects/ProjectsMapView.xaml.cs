/*
 * Code-behind for a XAML page deriving from PageView; its content is defined in markup.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Projects
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProjectsMapView : PageView
	{
		public ProjectsMapView ()
		{
			// Builds the compiled XAML layout; x:Name element fields stay null until this runs.
			InitializeComponent ();
		}
	}
}
