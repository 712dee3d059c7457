/*
 * Wraps one ContactData with the inherited Status and ErrorCode.
 */
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetContactResult : AuthenticationBaseResult
	{
		public ContactData Contact { get; set; }
	}
}
