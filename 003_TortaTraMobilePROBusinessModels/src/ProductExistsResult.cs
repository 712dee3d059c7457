/*
 * Answers a product lookup with a country and a distributor id.
 */
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class ProductExistsResult
    {
        public CountryIndex CountryIndex { get; set; }
        public int ProductDistributorId { get; set; }
        /// <summary>
        /// Derived, not stored: true only for ids above zero, so 0 or a negative id reads as "does
        /// not exist".
        /// </summary>
        public bool ProductExists => ProductDistributorId > 0;
    }
}
