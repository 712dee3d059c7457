/*
 * Code-behind for a XAML page built on PageView, with its markup compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TortaTra.Mobile.PRO.Views.Base;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectProductsView : PageView
    {
        public ProjectProductsView()
        {
            // Loads the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
