/*
 * Holds a supplier name, an organization element id and an email.
 */
namespace TortaTra.Mobile.PRO.Business.Models {

    public class Supplier {

        public string Name { get; set; }

        public int OrganizationElementId { get; set; }

        public string Email { get; set; }
    }
}
