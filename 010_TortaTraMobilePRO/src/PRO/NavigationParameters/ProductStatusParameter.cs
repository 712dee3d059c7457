/*
 * Passes one product and an optional, nullable project id to another page.
 */
using TortaTra.Mobile.PRO.Entities;

namespace PRO.NavigationParameters
{
    public class ProductStatusParameter
    {
        public MessagedObservableProduct Product { get; set; }

        public int? ProjectId { get; set; }
    }
}
