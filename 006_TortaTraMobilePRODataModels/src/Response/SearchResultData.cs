/*
 * Generic list of results with a HasMore flag and no status fields.
 */
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class SearchResultData<TEntity>
	{
		public IList<TEntity> Results { get; set; }

		public bool HasMore { get; set; }
	}
}
