/*
 * Code-behind for a Xamarin.Forms page view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TortaTra.Mobile.PRO.Views.Base;
using TortaTra.Mobile.PRO.Cells.Base;
using TortaTra.Mobile.PRO.Extensions.Markup;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectDocumentsView : PageView
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent builds the controls declared in XAML, so it must run before any
        /// named element is used.
        /// </summary>
        public ProjectDocumentsView() => InitializeComponent();

        #endregion
    }
}
