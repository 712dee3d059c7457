/*
 * Wraps one integer Id as its own object.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class TempProductId
    {
        public int Id { get; set; }
    }
}
