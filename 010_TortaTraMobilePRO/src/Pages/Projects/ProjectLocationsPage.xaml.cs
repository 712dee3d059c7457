/*
 * Code-behind for a XAML page compiled at build time that only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectLocationsPage
    {
        public ProjectLocationsPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
