/*
 * Holds a contact ID as text, a from-scan flag, and lists of product distributor and project IDs.
 */
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.External.RequestModels
{
    public class ProductsToProjectsRequestModel
    {
        public string ContactId { get; set; }

        public bool IsFromScan { get; set; }

        public IEnumerable<int> ProductDistributorIds { get; set; }

        public IEnumerable<int> ProjectIds { get; set; }
    }
}
