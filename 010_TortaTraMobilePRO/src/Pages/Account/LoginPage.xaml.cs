using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable RCS1036 // Remove unnecessary blank line.
namespace TortaTra.Mobile.PRO.Pages.Account
{
    /// <summary>
    /// Login page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginPage"/> class.
        /// </summary>
        public LoginPage()
        {
            // Builds the XAML controls; the LoginCommand and IsBusy bindings do nothing until a
            // BindingContext is assigned.
            InitializeComponent();
        }
    }
}
#pragma warning restore RCS1036 // Remove unnecessary blank line.
