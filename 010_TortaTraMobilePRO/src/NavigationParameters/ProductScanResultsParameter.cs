/*
 * Holds a list of Product models from the Business.Models namespace.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProductScanResultsParameter
    {
        public IList<Product> Products { get; set; }
    }
}
