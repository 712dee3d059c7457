/*
 * Wraps the favourites repository for one contact. Adding and removing a product return the
 * repository's success flag unchanged. The two reads map data rows to Product and
 * SearchResult<Account> through the static AutoMapper Mapper, whose configuration must be set up
 * before any call.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Service over the favourites repository; results are mapped to business models.
    /// </summary>
    public class FavoritesService : IFavoritesService
    {
        private readonly IFavoritesRepository _favoritesRepository;

        public FavoritesService(IFavoritesRepository favoritesRepository)
        {
            this._favoritesRepository = favoritesRepository;
        }

        public async Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, string accessToken)
        {
            return await _favoritesRepository.AddProductToFavoritesAsync(contactId, productDistributorId, accessToken);
        }

        public async Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, string accessToken)
        {
            return await _favoritesRepository.RemoveProductFromFavoritesAsync(contactId, productDistributorId, accessToken);
        }

        /// <summary>
        /// Every product returned is flagged as favourite, since the mapping leaves IsFavorite unset
        /// </summary>
        public async Task<IEnumerable<Product>> GetAllFavoriteProductsAsync(Guid contactId, string accessToken)
        {
            var data = await _favoritesRepository.GetAllFavoriteProductsForUserAsync(contactId, accessToken);

            // Only the Results part of the repository's reply is mapped. The null-conditional
            // stops a null reply from throwing here and hands null to Mapper instead.
            var retData = Mapper.Map<List<Product>>(data?.Results);

            // ForEach is a List method, which is why the map targets List<Product> and not
            // IEnumerable. The flag is set after mapping, so three stored favourites come back as
            // three products, each with IsFavorite true.
            retData.ForEach(p => p.IsFavorite = true);

            return retData;
        }

        public async Task<SearchResult<Account>> GetFavoriteCompaniesAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken)
        {
            var data = await _favoritesRepository.SearchFavoriteCompaniesAsync(contactId, searchTerm, pageIndex, pageSize, accessToken);

            // pageIndex and pageSize go to the repository unchanged, so the paging rules are the
            // repository's. The whole reply is mapped in one call.
            return Mapper.Map<SearchResult<Account>>(data);
        }
    }
}
