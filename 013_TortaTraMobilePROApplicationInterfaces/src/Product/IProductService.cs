using TortaTra.Mobile.PRO.Application.Models.Entities;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Product
{
    /// <summary>
    /// Adds and removes a shown product as a favourite, and tells the app's other screens.
    /// </summary>
    public interface IProductService
    {
        Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, ObservableProduct product, string accessToken);
        Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, ObservableProduct product, string accessToken);
    }
}
