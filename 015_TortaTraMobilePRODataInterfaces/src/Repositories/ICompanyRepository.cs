using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Companies on the web API.
    /// </summary>
    public interface ICompanyRepository
    {
        /// <summary>
        /// Returns the name of the contact's company.
        /// </summary>
        Task<string> GetCompanyForContactIdAsync(Guid? contactId, string accessToken);

        /// <summary>
        /// Returns one page of the suppliers whose name or email matches the search term.
        /// </summary>
        Task<IEnumerable<SupplierData>> SearchSuppliersAsync(int projectId, string searchTerm, int pageNumber, int pageSize, Guid? userId, string accessToken);

        /// <summary>
        /// Invites a supplier to the project; false when it was not invited.
        /// </summary>
        Task<bool> InviteSupplierAsync(int supplierOrganizationElementId, Guid? userId, int projectId, string email, string accessToken);
    }
}
