/*
 * Supplier name, email and organization element id, tied to one project id.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class SupplierData
	{
		public string Name { get; set; }

		public int OrganizationElementId { get; set; }

		public string Email { get; set; }

		public int ProjectId { get; set; }
	}
}
