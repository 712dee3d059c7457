/*
 * Stores the selected app language, with the Id inherited from EntityBase.
 */
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class SettingsData : EntityBase
	{
		public AppLanguage LanguageSelected { get; set; }
	}
}
