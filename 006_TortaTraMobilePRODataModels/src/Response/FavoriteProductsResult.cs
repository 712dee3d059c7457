using System.Collections.Generic;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	/// <summary>
	/// A list of ProductData items plus a HasMore flag. It has no Status or ErrorCode fields.
	/// </summary>
	public class FavoriteProductsResult
	{
		public bool HasMore { get; set; }
		public IList<ProductData> Products { get; set; }
	}
}
