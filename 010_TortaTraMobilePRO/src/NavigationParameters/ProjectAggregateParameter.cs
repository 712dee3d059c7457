/*
 * Holds a non-nullable project id and name, a ProjectIds string, and AllowActions, which is true
 * unless a caller clears it.
 */
using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProjectAggregateParameter
    {
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string ProjectIds { get; set; }
        public bool AllowActions { get; set; } = true;
    }
}
