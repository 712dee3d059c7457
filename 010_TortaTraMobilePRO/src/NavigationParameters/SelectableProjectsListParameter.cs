/*
 * Holds a nullable project id, a message string and the ProjectsSelectionMode.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SelectableProjectsListParameter
    {
        public int? ProjectId { get; set; }
        public string Message { get; set; }
        public ProjectsSelectionMode SelectionMode { get; set; }
    }
}
