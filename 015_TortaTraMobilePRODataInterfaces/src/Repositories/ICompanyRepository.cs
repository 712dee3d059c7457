using System;
using System.Threading.Tasks;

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
    }
}
