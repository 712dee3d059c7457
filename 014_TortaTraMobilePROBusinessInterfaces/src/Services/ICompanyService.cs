using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Companies the user belongs to.
    /// </summary>
    public interface ICompanyService
    {
        /// <summary>
        /// Returns the name of the contact's company.
        /// </summary>
        Task<string> GetCompanyForContactIdAsync(Guid contactId, string accessToken);

        /// <summary>
        /// Returns one page of the suppliers whose name or email matches the search term.
        /// </summary>
        Task<IEnumerable<Supplier>> SearchSuppliersAsync(int projectId, string searchTerm, int pageNumber, int pageSize, Guid? userId, string accessToken);

        /// <summary>
        /// Invites a supplier to the project; false when it was not invited.
        /// </summary>
        Task<bool> InviteSupplierAsync(int supplierOrganizationElementId, Guid? userId, int projectId, string email, string accessToken);
    }
}
