/*
 * Carries the ProductsSelectionMode, the already selected products and a nullable project id,
 * matching the properties of ProductSearchParameter.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProductsParameter
    {
        public ProductsSelectionMode ProductsSelectionMode { get; set; }
        public IList<MessagedObservableProduct> SelectedProducts { get; set; }
        public int? ProjectId { get; set; }
    }
}
