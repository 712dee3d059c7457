/*
 * Holds only the search text as a string.
 */
namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProductSearchResultsParameter
    {
        public string SearchText { get; set; }
    }
}
