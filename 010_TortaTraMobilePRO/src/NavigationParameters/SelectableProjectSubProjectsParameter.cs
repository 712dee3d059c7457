/*
 * Holds a non-nullable project id, a nullable selected project id, the current project's name, a
 * message key and the ProjectsSelectionMode.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SelectableProjectSubProjectsParameter
    {
        public int ProjectId { get; set; }
        public int? SelectedProjectId { get; set; }
        public string CurrentProjectName { get; set; }
        public string MessageKey { get; set; }
        public ProjectsSelectionMode SelectionMode { get; set; }
    }
}
