/*
 * Links a project to a delivering company and a date under camelCase JSON keys.
 * ProductDistributorId and DeliveryDate are nullable, so JSON nulls stay null. ProjectIds is one
 * string, not a list.
 */
using System;
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class ProductDeliveryCompanyData
	{
		[JsonProperty("projectId")]
		public int ProjectId { get; set; }

		[JsonProperty("projectName")]
		public string ProjectName { get; set; }

		[JsonProperty("productDistributorId")]
		public int? ProductDistributorId { get; set; }

		[JsonProperty("companyName")]
		public string CompanyName { get; set; }

		[JsonProperty("deliveryDate")]
		public DateTime? DeliveryDate { get; set; }

		[JsonProperty("projectIds")]
		public string ProjectIds { get; set; }
	}
}
