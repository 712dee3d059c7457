/*
 * Holds a nullable project id, a ProjectIds string, a message and the ProjectsSelectionMode.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SelectableProjectsParameter
    {
        public int? ProjectId { get; set; }
        public string ProjectIds { get; set; }
        public string Message { get; set; }
        public ProjectsSelectionMode SelectionMode { get; set; }
    }
}
