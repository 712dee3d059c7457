/*
 * Passes a sequence of selected products and an optional, nullable project id between pages.
 */
using TortaTra.Mobile.PRO.Entities;
using System.Collections.Generic;

namespace PRO.NavigationParameters
{
    public class SelectedProductsParameter
    {
        public IEnumerable<MessagedObservableProduct> Products { get; set; }

        public int? ProjectId { get; set; }
    }
}
