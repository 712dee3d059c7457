/*
 * Tree node for a contractor: an id, a name, a location and an access flag, with nested
 * contractors of the same type below it.
 */
using System.Collections;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class ContractorMainInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public LocationModel Location { get; set; }

        public bool IsNotAccessibleByUser { get; set; }

        public IList<ContractorMainInfo> SubContractors { get; set; }

        /// <summary>
        /// Starts SubContractors as an empty list, so new nodes can be walked or added to without a
        /// null check.
        /// </summary>
        public ContractorMainInfo()
        {
            SubContractors = new List<ContractorMainInfo>();
        }
    }
}
