using System;
using System.Threading.Tasks;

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
    }
}
