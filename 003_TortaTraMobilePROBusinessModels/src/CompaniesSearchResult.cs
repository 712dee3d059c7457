/*
 * Pairs a list of Account results with a HasMore flag that is set separately.
 */
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class CompaniesSearchResult
    {
        public IList<Account> Companies { get; set; }

        public bool HasMore { get; set; }
    }
}
