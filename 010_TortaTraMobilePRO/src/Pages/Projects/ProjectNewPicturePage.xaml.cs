/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its XAML, compiled at
 * build time, with no added behaviour.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectNewPicturePage : ContentPage
    {
        #region Constructos

        public ProjectNewPicturePage()
        {
            // Builds the controls declared in the paired XAML, so code that uses named elements
            // must run after this call.
            InitializeComponent();
        }

        #endregion
    }
}
