/*
 * Holds a project id and an action flag that defaults to false.
 */
namespace PRO.NavigationParameters
{
    public class ProjectParameter
    {
        public int Id { get; set; }

        public bool AllowActions { get; set; }
    }
}
