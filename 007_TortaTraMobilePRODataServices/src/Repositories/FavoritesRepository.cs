/*
 * Adds, removes, lists and searches a contact's favourite companies and products by passing each
 * request unchanged, including the access token, to the injected API connection service. Companies
 * are keyed by a Guid and products by an integer distributor id, so the add and remove pairs are
 * not interchangeable. The boolean results of the add and remove calls come straight from the
 * service, and no state is held between calls beyond the service itself.
 */
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    public class FavoritesRepository : IFavoritesRepository
    {
        private readonly IApiConnectService _apiConnectService = null;

        public FavoritesRepository(IApiConnectService apiConnectService)
        {
            _apiConnectService = apiConnectService;
        }

        public async Task<bool> AddCompanyToFavoritesAsync(Guid contactId, Guid companyId, string accessToken)
        {
            return await _apiConnectService.AddCompanyToFavoritesAsync(contactId, companyId, accessToken);
        }

        public async Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, string accessToken)
        {
            return await _apiConnectService.AddProductToFavoritesAsync(contactId, productDistributorId, accessToken);
        }

        public async Task<bool> RemoveCompanyFromFavoritesAsync(Guid contactId, Guid companyId, string accessToken)
        {
            return await _apiConnectService.RemoveCompanyFromFavoritesAsync(contactId, companyId, accessToken);
        }

        public async Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, string accessToken)
        {
            return await _apiConnectService.RemoveProductFromFavoritesAsync(contactId, productDistributorId, accessToken);
        }

        public async Task<SearchResultData<ProductData>> GetAllFavoriteProductsForUserAsync(Guid contactId, string accessToken)
        {
            return await _apiConnectService.GetAllFavoriteProductsForUserAsync(contactId, accessToken);
        }

        /// <summary>
        /// Unlike the methods above, this and the next method return the service's task directly
        /// instead of awaiting it. An exception the service throws before returning its task
        /// therefore reaches the caller at call time rather than inside the returned task.
        /// </summary>
        public Task<SearchResultData<AccountData>> SearchFavoriteCompaniesAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken)
        {
            return _apiConnectService.SearchFavoriteCompaniesAsync(contactId, searchTerm, pageIndex, pageSize, accessToken);
        }

        public Task<SearchResultData<ProductData>> SearchFavoriteProductsAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken)
        {
            return _apiConnectService.SearchFavoriteProductsAsync(contactId, searchTerm, pageIndex, pageSize, accessToken);
        }
    }
}
