/*
 * Holds a project's id, name, location and access flag.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class ProjectLocationInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public LocationModel Location { get; set; }

        public bool IsNotAccessibleByUser { get; set; }
    }
}
