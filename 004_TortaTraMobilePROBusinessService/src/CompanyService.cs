using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Pass-through to the company repository.
    /// </summary>
    public class CompanyService : ICompanyService
    {
        private readonly ICompanyRepository _companyRepository;

        public CompanyService(ICompanyRepository companyRepository)
        {
            this._companyRepository = companyRepository;
        }

        public async Task<string> GetCompanyForContactIdAsync(Guid contactId, string accessToken)
        {
            return await _companyRepository.GetCompanyForContactIdAsync(contactId, accessToken);
        }
    }
}
