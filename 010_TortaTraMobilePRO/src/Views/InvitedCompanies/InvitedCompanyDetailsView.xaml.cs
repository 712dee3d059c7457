/*
 * Code-behind for a page whose XAML layout is compiled at build time and which derives from the
 * shared base page view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class InvitedCompanyDetailsView : Views.Base.PageView
    {
        #region -- Constructor --

        /// <summary>
        /// InitializeComponent builds the controls declared in XAML; without this call the page
        /// would have none.
        /// </summary>
        public InvitedCompanyDetailsView() { InitializeComponent(); }

        #endregion
    }
}
