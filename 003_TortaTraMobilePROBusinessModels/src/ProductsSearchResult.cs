/*
 * Pairs a list of Product results with a separately set HasMore flag.
 */
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class ProductsSearchResult
    {
        public IList<Product> Products { get; set; }

        public bool HasMore { get; set; }
    }
}
