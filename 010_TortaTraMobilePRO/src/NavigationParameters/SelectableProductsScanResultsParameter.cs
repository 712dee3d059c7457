/*
 * Carries scanned Product models alongside the already selected MessagedObservableProduct items
 * and a nullable project id; the two lists hold different element types.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SelectableProductsScanResultsParameter
    {
        public IList<Product> Products { get; set; }
        public IList<MessagedObservableProduct> SelectedProducts { get; set; }
        public int? ProjectId { get; set; }
    }
}
