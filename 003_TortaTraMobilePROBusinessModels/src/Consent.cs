/*
 * Describes one consent entry: a version id, a text, info, a required flag and a sort order.
 */
namespace TortaTra.Mobile.PRO.Business.Models {

    public class Consent {
        public string VersionId { get; set; }
        public string Text { get; set; }
        public string ConsentInfo { get; set; }
        public bool IsRequired { get; set; }
        public int SortOrder { get; set; }
    }

}
