/*
 * Holds an invited company id and its parent project id, both non-nullable ints.
 */
namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class InvitedCompanyDetailsParameter
    {
        public int InvitedCompanyId { get; set; }
        public int ParentProjectId { get; set; }
    }
}
