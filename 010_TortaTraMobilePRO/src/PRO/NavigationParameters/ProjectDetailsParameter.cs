/*
 * Holds one numeric id plus project ids packed into a single string.
 */
namespace PRO.NavigationParameters
{
    public class ProjectDetailsParameter
    {
        public int Id { get; set; }

        public string ProjectIds { get; set; }
    }
}
