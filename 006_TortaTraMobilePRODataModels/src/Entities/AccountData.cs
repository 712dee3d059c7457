/*
 * Holds one account's details as a plain property bag. Json.NET reads and writes each property
 * under its own name, except Name, which maps to the JSON key AccountName.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class AccountData
	{
		public string AccountId { get; set; }

		[JsonProperty("AccountName")]
		public string Name { get; set; }

		/// <summary>
		/// Nested object with latitude and longitude. It stays null when the JSON leaves it out.
		/// </summary>
		public Coordinates Coordinates { get; set; }

		public string City { get; set; }

		public string Address { get; set; }

		public string Email { get; set; }

		public string Website { get; set; }

		public string ResponsibleFirstName { get; set; }

		public string ResponsibleLastName { get; set; }

		public string ResponsibleMobile { get; set; }

		public string ResponsibleEmail { get; set; }

		public string Description { get; set; }

		public string Logo { get; set; }
	}
}
