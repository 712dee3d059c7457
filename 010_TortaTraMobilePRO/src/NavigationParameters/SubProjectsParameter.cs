/*
 * Holds an Id, the current project name and AllowActions, which is true by default.
 */
namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class SubProjectsParameter
    {
        public int Id { get; set; }
        public string CurrentProjectName { get; set; }
        public bool AllowActions { get; set; } = true;
    }
}
