/*
 * Exposes company and supplier lookups to the rest of the data layer. It forwards each call, with
 * its access token, to one injected API connection service and returns the service's result. The
 * service is set once in the constructor and reused by every method, so no call order is required.
 * Only the contact lookup reshapes its result, reducing it to a company name.
 */
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    public class CompanyRepository : ICompanyRepository
    {
        private readonly IApiConnectService _apiConnectService = null;

        public CompanyRepository(IApiConnectService apiConnectService)
        {
            _apiConnectService = apiConnectService;
        }

        public async Task<IEnumerable<SupplierData>> SearchSuppliersAsync(int projectId, string searchTerm, int pageNumber, int pageSize, Guid? userId, string accessToken)
        {
            return await _apiConnectService.SearchSuppliersAsync(projectId, searchTerm, pageNumber, pageSize, userId, accessToken);
        }

        public async Task<IEnumerable<AccountData>> GetCompaniesByBarcodeAsync(string barcode, Guid? contactId, string accessToken)
        {
            return await _apiConnectService.GetCompaniesByBarcodeAsync(barcode, contactId, accessToken);
        }

        public async Task<string> GetCompanyForContactIdAsync(Guid? contactId, string accessToken)
        {
            var companyInfo = await _apiConnectService.GetCompanyForContactIdAsync(contactId, accessToken);

            // Only the name is kept from the returned company record, and every other field it
            // carries is dropped here.
            return companyInfo.CompanyName;
        }

        public async Task<bool> InviteSupplierAsync(int supplierOrganizationElementId, Guid? userId, int projectId, string email, string accessToken)
        {
            return await _apiConnectService.InviteSupplierAsync(supplierOrganizationElementId, userId, projectId, email, accessToken);
        }
    }
}
