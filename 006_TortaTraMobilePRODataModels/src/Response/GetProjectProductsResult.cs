/*
 * A list of ProductData under the default key ProductsData, plus the inherited status fields.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class GetProjectProductsResult : AuthenticationBaseResult
	{
		public List<ProductData> ProductsData { get; set; }
	}
}
