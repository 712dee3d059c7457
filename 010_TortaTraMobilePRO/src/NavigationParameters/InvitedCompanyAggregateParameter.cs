/*
 * Identifies an invited company by id and name, along with the id of its parent project.
 */
namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class InvitedCompanyAggregateParameter
    {
        public int InvitedCompanyId { get; set; }
        public string InvitedCompanyName { get; set; }
        public int ParentProjectId { get; set; }
    }
}
