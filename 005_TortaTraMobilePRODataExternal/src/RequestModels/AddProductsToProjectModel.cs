/*
 * Holds a contact ID, a from-scan flag and a list of product distributor IDs.
 */
using System;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.External.RequestModels
{
    public class AddProductsToProjectModel
    {
        public Guid ContactId { get; set; }

        public bool FromScan { get; set; }

        public IEnumerable<int> ProductDistributorIds { get; set; }
    }
}
