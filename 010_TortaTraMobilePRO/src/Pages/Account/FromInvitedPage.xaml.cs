using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Account
{
    /// <summary>
    /// Its view model gives only the page title, which the view factory sets.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FromInvitedPage : ContentPage
    {
        public FromInvitedPage()
        {
            InitializeComponent();
        }
    }
}
