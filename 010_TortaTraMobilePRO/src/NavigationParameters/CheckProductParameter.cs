/*
 * Pairs one MessagedObservableProduct with a nullable project id.
 */
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class CheckProductParameter
    {
        public int? ProjectId { get; set; }
        public MessagedObservableProduct Product { get; set; }
    }
}
