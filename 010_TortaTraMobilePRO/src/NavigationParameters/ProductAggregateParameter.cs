/*
 * Carries one product, a selection mode and a nullable project id; NavigatingFromScan starts false
 * and AllowActions starts true.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProductAggregateParameter
    {
        public MessagedObservableProduct Product { get; set; }
        public ProductsSelectionMode ProductsSelectionMode { get; set; }
        public bool NavigatingFromScan { get; set; }
        public bool AllowActions { get; set; } = true;
        public int? ProjectId { get; set; }
    }
}
