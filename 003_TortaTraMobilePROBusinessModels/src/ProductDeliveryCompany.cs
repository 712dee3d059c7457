/*
 * Links a project to a delivery company and distributor id, with an optional delivery date.
 */
using System;

namespace TortaTra.Mobile.PRO.Business.Models {

    public class ProductDeliveryCompany {

        public int ProjectId { get; set; }

        public string ProjectName { get; set; }

        public int? ProductDistributorId { get; set; }

        public string CompanyName { get; set; }

        public DateTime? DeliveryDate { get; set; }

        /// <summary>
        /// A plain string, separate from the integer ProjectId.
        /// </summary>
        public string ProjectIds { get; set; }
    }
}
