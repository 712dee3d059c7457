using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Initial
{
    /// <summary>
    /// Start page: shows a busy indicator while the app sets its language, signs in and checks
    /// its version.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialPage : ContentPage
    {
        public InitialPage()
        {
            InitializeComponent();
        }
    }
}
