/*
 * Product record where Json.NET binds each property to the camelCase key named in its attribute.
 * ProjectProductData repeats the same fields.
 */
using System;
using TortaTra.Mobile.PRO.Core.Enums;
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class ProductData
	{
		[JsonProperty("productDistributorId")]
		public int ProductDistributorId { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("supplierName")]
		public string SupplierName { get; set; }

		/// <summary>
		/// Nullable, so a JSON null here deserializes to null instead of throwing a conversion
		/// error.
		/// </summary>
		[JsonProperty("accountId")]
		public Guid? AccountId { get; set; }

		[JsonProperty("bits")]
		public ProductBitsData Bits { get; set; }

		[JsonProperty("expired")]
		public bool Expired { get; set; }

		[JsonProperty("nonCompliantWithFilters")]
		public bool NonCompliantWithFilters { get; set; }

		[JsonProperty("gtin")]
		public string Gtin { get; set; }

		[JsonProperty("manufacturerProductNumber")]
		public string ManufacturerProductNumber { get; set; }

		[JsonProperty("nobbnr")]
		public string Nobbnr { get; set; }

		[JsonProperty("hasSds")]
		public bool HasSds { get; set; }

		[JsonProperty("spnNumber")]
		public string SPNNumber { get; set; }

		/// <summary>
		/// Nullable like AccountId, so a null countryIndex stays null.
		/// </summary>
		[JsonProperty("countryIndex")]
		public CountryIndex? CountryIndex { get; set; }
	}
}
