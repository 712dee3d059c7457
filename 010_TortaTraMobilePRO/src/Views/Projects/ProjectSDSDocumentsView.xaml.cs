/*
 * Code-behind for a page view whose layout lives in its paired XAML, compiled at build time; the
 * constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTra.Mobile.PRO.Views.Base;
using TortaTra.Mobile.PRO.Extensions.Markup;

using TortaTra.Mobile.PRO.Views.Projects;
using TortaTra.Mobile.PRO.Views.ListViews;

using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Cells.Base;
using TortaTra.Mobile.PRO.Converters;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectSDSDocumentsView : PageView
    {
        public ProjectSDSDocumentsView()
        {
            // Generated from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
