/*
 * Code-behind for a page derived from PageView, with its XAML compiled at build time; it adds no
 * behaviour beyond loading that markup.
 */
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Converters;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.Views.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Products
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ProductDocumentsView : PageView
    {
        #region Constructors

        public ProductDocumentsView ()
        {
            // Builds the elements declared in the XAML, so any named elements must not be used
            // before this call.
            InitializeComponent ();
        }

        #endregion
    }
}
