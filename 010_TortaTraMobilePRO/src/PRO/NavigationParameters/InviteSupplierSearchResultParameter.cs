/*
 * Carries search text and a project id between pages.
 */
namespace PRO.NavigationParameters
{
    public class InviteSupplierSearchResultParameter
    {
        public string SearchText { get; set; }

        public int ProjectId { get; set; }
    }
}
