/*
 * One consent text with its version id, required flag and sort order. VersionConsentData extends
 * it.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class ConsentData
	{
		public string VersionId { get; set; }
		public string Text { get; set; }
		public string ConsentInfo { get; set; }
        public bool IsRequired { get; set; }
        public int SortOrder { get; set; }
	}
}
