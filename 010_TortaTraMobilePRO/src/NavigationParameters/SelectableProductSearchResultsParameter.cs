/*
 * Carries search text, the already selected products and a nullable project id.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SelectableProductSearchResultsParameter
    {
        public string SearchText { get; set; }
        public IList<MessagedObservableProduct> SelectedProducts { get; set; }
        public int? ProjectId { get; set; }
    }
}
