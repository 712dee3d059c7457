/*
 * Pairs one MessagedObservableProduct with a nullable project id.
 */
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProductDetailsParameter
    {
        public MessagedObservableProduct Product { get; set; }
        public int? ProjectId { get; set; }
    }
}
