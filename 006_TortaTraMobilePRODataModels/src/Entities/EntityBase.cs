/*
 * Base class that gives derived types such as SettingsData an integer Id.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class EntityBase
    {
        public int Id { get; set; }
    }
}
