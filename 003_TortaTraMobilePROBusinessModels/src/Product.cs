/*
 * Plain data for one product: distributor id, names, identifiers, feature bits in ProductBits,
 * state flags and an optional country. The properties do no validation or conversion.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using System;

namespace TortaTra.Mobile.PRO.Business.Models {
    

    public class Product {
        public int ProductDistributorId { get; set; }
        public string Name { get; set; }
        public string SupplierName { get; set; }
        /// <summary>
        /// Nullable, so a product need not be tied to an account.
        /// </summary>
        public Guid? AccountId { get; set; }
        public ProductBits Bits { get; set; }
        public bool Expired { get; set; }
        public bool NonCompliantWithFilters { get; set; }
        public string Gtin { get; set; }
        public string ManufacturerProductNumber { get; set; }
        public string Nobbnr { get; set; }
        public bool HasSds { get; set; }
        public string SPNNumber { get; set; }
        public bool IsFavorite { get; set; }
        /// <summary>
        /// Nullable, unlike the non-nullable CountryIndex on Contact and ProductExistsResult.
        /// </summary>
        public CountryIndex? CountryIndex { get; set; }
    }
}
