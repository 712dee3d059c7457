/*
 * Holds a city, a postcode and a street address as three plain strings.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class AddressModel
    {
        public string City { get; set; }
        public string Postcode { get; set; }
        public string Address { get; set; }
    }
}
