/*
 * Adds and removes favourite products by product distributor id and reads back a contact's
 * favourites; every call carries the contact id and an access token.
 */
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// The user's favourite products and companies on the web API.
    /// </summary>
    public interface IFavoritesRepository
    {
        Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, string accessToken);
        Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, string accessToken);
        /// <summary>
        /// Takes no search term or page, unlike the company search below, yet still returns a
        /// SearchResultData wrapper.
        /// </summary>
        Task<SearchResultData<ProductData>> GetAllFavoriteProductsForUserAsync(Guid contactId, string accessToken);
        Task<SearchResultData<AccountData>> SearchFavoriteCompaniesAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken);
    }
}
