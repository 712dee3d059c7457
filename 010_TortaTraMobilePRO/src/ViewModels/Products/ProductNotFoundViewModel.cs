/*
 * Gives the product-not-found page its localized title.
 */
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductNotFoundViewModel : ViewModelBase
    {
        public override string PageTitle => Resources.Resources.ProductNotFound;
    }
}
