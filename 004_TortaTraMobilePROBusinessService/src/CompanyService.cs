/*
 * Business-layer facade over the company repository. The contact lookup and the supplier
 * invitation return whatever the repository gives. Only the supplier search converts data rows,
 * turning them into Supplier models through the static AutoMapper Mapper.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Models;
using System;
using System.Collections.Generic;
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

        public async Task<IEnumerable<Supplier>> SearchSuppliersAsync(int projectId, string searchTerm, int pageNumber, int pageSize, Guid? userId, string accessToken)
        {
            var data = await _companyRepository.SearchSuppliersAsync(projectId, searchTerm, pageNumber, pageSize, userId, accessToken);
            // This relies on AutoMapper's static configuration holding a map from the repository's
            // supplier rows to Supplier. The list is built here, so callers receive a concrete
            // List even though the declared return type is IEnumerable.
            return Mapper.Map<List<Supplier>>(data);
        }

        public async Task<bool> InviteSupplierAsync(int supplierOrganizationElementId, Guid? userId, int projectId, string email, string accessToken)
        {
            return await _companyRepository.InviteSupplierAsync(supplierOrganizationElementId, userId, projectId, email, accessToken);
        }
    }
}
