/*
 * Carries a sequence of MessagedObservableProduct items and a nullable ProjectId that may be left
 * unset.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class AddProductParameter
    {
        public IEnumerable<MessagedObservableProduct> Products { get; set; }
        public int? ProjectId { get; set; }
    }
}
