/*
 * Holds a GTIN, contact ID, project ID, product name and supplier name as plain properties.
 */
using System;

namespace TortaTra.Mobile.PRO.Data.External.RequestModels
{
    public class TempProductCreateModel
    {
        public string GTIN { get; set; }

        public Guid ContactId { get; set; }

        public int ProjectId { get; set; }

        public string ProductName { get; set; }

        public string SupplierName { get; set; }
    }
}
