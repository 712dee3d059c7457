/*
 * Code-behind for a XAML-compiled page derived from PageView whose constructor only loads the
 * markup.
 */
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectSubProjectsView : PageView
    {
        public ProjectSubProjectsView()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // call.
            InitializeComponent();
        }
    }
}
