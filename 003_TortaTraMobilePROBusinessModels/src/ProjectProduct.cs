/*
 * Project-bound product record that repeats each Product property and adds
 * IsAttachedDirectlyToProject.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using System;

namespace TortaTra.Mobile.PRO.Business.Models
{
    /// <summary>
    /// Does not inherit from Product, so a change to Product's members must be copied here by hand
    /// to keep the two alike.
    /// </summary>
    public class ProjectProduct
    {
        public int ProductDistributorId { get; set; }
        public string Name { get; set; }
        public string SupplierName { get; set; }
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
        public CountryIndex? CountryIndex { get; set; }
        /// <summary>
        /// The only property this type has beyond those it shares with Product.
        /// </summary>
        public bool IsAttachedDirectlyToProject { get; set; }
    }
}
