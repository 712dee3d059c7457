/*
 * Holds search text and a nullable workplace id.
 */
namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SelectableProductsToCheckParameter
    {
        public string SearchText { get; set; }
        public int? WorkplaceId { get; set; }
    }
}
