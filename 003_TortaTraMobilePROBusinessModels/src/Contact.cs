/*
 * Ties a contact Guid to a CountryIndex value from the Core enums.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using System;

namespace TortaTra.Mobile.PRO.Business.Models {
    public class Contact {
        public Guid ContactId { get; set; }
        public CountryIndex CountryIndex { get; set; }
    }
}
