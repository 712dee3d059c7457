/*
 * Declares no members, so Json.NET writes it as an empty JSON object.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class ProjectSupplierData
	{
	}
}
