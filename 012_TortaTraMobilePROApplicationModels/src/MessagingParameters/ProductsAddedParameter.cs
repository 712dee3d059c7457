using System.Collections.Generic;
using TortaTra.Mobile.PRO.Application.Models.Entities;

namespace TortaTra.Mobile.PRO.Application.Models.MessagingParameters
{
    /// <summary>
    /// The products picked for adding to a project, sent to the screens that collect them.
    /// </summary>
    public class ProductsAddedParameter
    {
        public IEnumerable<ObservableProduct> Products { get; set; }

        public bool ProductsAddedFromScan { get; set; }

        public int? ProjectId { get; set; }
    }
}
