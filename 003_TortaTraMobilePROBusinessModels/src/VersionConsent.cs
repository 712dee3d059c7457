/*
 * Extends Consent with a flag recording whether it was accepted.
 */
namespace TortaTra.Mobile.PRO.Business.Models {
    public class VersionConsent : Consent {
        public bool IsAccepted { get; set; }
    }
}
