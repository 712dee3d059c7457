using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Initial
{
    /// <summary>
    /// Home screen: the signed-in user's name, shortcuts to the main tabs and, over them, the
    /// missing consents one at a time.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
