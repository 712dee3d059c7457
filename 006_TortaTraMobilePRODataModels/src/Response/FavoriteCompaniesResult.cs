/*
 * A list of AccountData companies plus a HasMore flag. It has no Status or ErrorCode fields.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class FavoriteCompaniesResult
	{
		public bool HasMore { get; set; }
		public IList<AccountData> Companies { get; set; }
	}
}
