/*
 * Project details where ProjectId reads the JSON key WorkplaceId and UserProjectIds reads
 * UserWorkplaceIDs. The other properties use their own names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class SimpleProjectData
	{
		[JsonProperty("WorkplaceId")]
		public int ProjectId { get; set; }

		public string Name { get; set; }

		[JsonProperty("UserWorkplaceIDs")]
		public List<ProjectIdData> UserProjectIds { get; set; }

		public string ResponsibleName { get; set; }

		public string ResponsibleEmail { get; set; }

		public string ResponsibleMobile { get; set; }

		/// <summary>
		/// Dates stay as strings; this class never parses them into DateTime.
		/// </summary>
		public string StartDate { get; set; }

		public string EstimatedEndDate { get; set; }

		public string Address { get; set; }

		public string City { get; set; }

		public string Postcode { get; set; }

		public GeoAddressData Coordinates { get; set; }

		public string PhotoUrl { get; set; }
	}
}
