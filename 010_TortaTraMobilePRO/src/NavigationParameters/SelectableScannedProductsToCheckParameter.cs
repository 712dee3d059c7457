/*
 * Pairs a nullable workplace id with a list of Product models.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SelectableScannedProductsToCheckParameter
    {
        public int? WorkplaceId { get; set; }
        public IList<Product> Products { get; set; }
    }
}
