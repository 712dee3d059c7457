/*
 * Base model that carries nothing but an integer Id.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class ModelBase
    {
        public int Id { get; set; }
    }
}
