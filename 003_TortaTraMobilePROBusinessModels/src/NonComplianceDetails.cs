/*
 * Groups non-compliance items for one trade name together with a free-text comment.
 */
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class NonComplianceDetails
    {
        public string TradeName { get; set; }

        public IEnumerable<NonComplianceItem> Items { get; set; }

        public string Comment { get; set; }
    }
}
