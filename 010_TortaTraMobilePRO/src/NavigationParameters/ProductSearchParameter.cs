/*
 * Carries the ProductsSelectionMode, the products already selected and a nullable project id; the
 * same three properties also appear in ProductsParameter and ScanParameter.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProductSearchParameter
    {
        public ProductsSelectionMode ProductsSelectionMode { get; set; }
        public IList<MessagedObservableProduct> SelectedProducts { get; set; }
        public int? ProjectId { get; set; }
    }
}
