/*
 * Declares the calls for a contact's favourites, each taking the access token: add or remove one
 * product, list every favourite product, and get the favourite companies one page at a time.
 */
using TortaTra.Mobile.PRO.Business.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// The user's favourite products and companies; products are keyed by their distributor id.
    /// </summary>
    public interface IFavoritesService
    {
        Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, string accessToken);
        Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, string accessToken);
        Task<IEnumerable<Product>> GetAllFavoriteProductsAsync(Guid contactId, string accessToken);
        /// <summary>
        /// Companies are filtered by searchTerm, and one page is picked by pageIndex and pageSize.
        /// </summary>
        Task<SearchResult<Account>> GetFavoriteCompaniesAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken);
    }
}
