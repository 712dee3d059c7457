/*
 * Minimal consent record with an id, a name and a required flag named IsRequred.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class ConsentSimpleData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsRequred { get; set; }
    }
}
