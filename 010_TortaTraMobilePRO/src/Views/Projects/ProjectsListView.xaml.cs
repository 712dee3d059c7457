/*
 * Code-behind for a XAML page derived from PageView, with its XAML compiled at build time.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectsListView : PageView
    {
        public ProjectsListView()
        {
            // Builds the controls declared in the paired XAML before any named element is used.
            InitializeComponent();
        }
    }
}
