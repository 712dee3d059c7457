/*
 * Code-behind for the XAML view of selectable projects, whose markup is compiled at build time and
 * loaded when the view is constructed.
 */
using TortaTra.Mobile.PRO.ViewModels.Projects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProjectsListView
    {
        public SelectableProjectsListView()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
