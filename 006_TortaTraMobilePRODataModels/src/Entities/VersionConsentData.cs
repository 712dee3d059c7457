/*
 * Adds an accepted flag to the consent fields inherited from ConsentData.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class VersionConsentData : ConsentData
	{
		public bool IsAccepted { get; set; }
	}
}
