/*
 * Identifies a contact by Guid together with its CountryIndex enum value.
 */
using System;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class ContactData
	{
		public Guid ContactId { get; set; }
		public CountryIndex CountryIndex { get; set; }
	}
}
