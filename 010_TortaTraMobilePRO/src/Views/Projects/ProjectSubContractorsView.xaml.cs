/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectSubContractorsView : PageView
    {

        public ProjectSubContractorsView()
        {
            // Builds the controls declared in the paired XAML, so none exist before this call.
            InitializeComponent();
        }

    }
}
