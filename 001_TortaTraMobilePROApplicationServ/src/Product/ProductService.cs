/*
 * Marks a product as a favorite, or removes that mark, through the business-layer favorites
 * service. Only when that call reports success does it update the observable product's IsFavorite
 * flag and publish a message so other parts of the app can react. Each method returns the
 * service's result unchanged, so a false result leaves the product untouched and sends nothing.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Product;
using TortaTra.Mobile.PRO.Application.Models.Entities;
using TortaTra.Mobile.PRO.Application.Models.Message;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using System;
using System.Threading.Tasks;
// Business.Interfaces.Services has an IProductService too; this service is the application one.
using IProductService = TortaTra.Mobile.PRO.Application.Interfaces.Product.IProductService;

namespace TortaTra.Mobile.PRO.Application.Services.Product
{
    public class ProductService : IProductService
    {
        /// <summary>
        /// Performs the actual favorite change; its boolean result decides whether the local flag
        /// changes and whether a message is sent.
        /// </summary>
        private readonly IFavoritesService _favoriteService;
        private readonly IMessagingService _messagingService;

        public ProductService(IFavoritesService favoriteService, IMessagingService messagingService)
        {
            _favoriteService = favoriteService;
            _messagingService = messagingService;
        }

        public async Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, ObservableProduct product, string accessToken)
        {
            bool wasAdded = await _favoriteService.AddProductToFavoritesAsync(contactId, productDistributorId, accessToken);

            // The flag is set before the message is sent, so subscribers that read message.Product
            // already see IsFavorite as true. If the awaited call throws, the exception propagates
            // and neither step happens.
            if (wasAdded)
            {
                product.IsFavorite = true;

                //publish product set as favorite
                var message = new FavoriteProductAddMessage()
                {
                    Product = product
                };

                // This service is passed as the sender, and the string key together with the
                // message type identifies this event to the messaging service.
                _messagingService.Send<IProductService, FavoriteProductAddMessage>(this, "product_added_as_favorite", message);
            }

            return wasAdded;
        }

        public async Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, ObservableProduct product, string accessToken)
        {
            bool wasRemoved = await _favoriteService.RemoveProductFromFavoritesAsync(contactId, productDistributorId, accessToken);

            // Mirrors the add path: the flag is cleared only after the service confirms the
            // removal, and the message uses its own key and message type.
            if (wasRemoved)
            {
                product.IsFavorite = false;

                //publish product removed as favorite
                var message = new FavoriteProductRemoveMessage()
                {
                    Product = product
                };

                _messagingService.Send<IProductService, FavoriteProductRemoveMessage>(this, "product_removed_as_favorite", message);
            }

            return wasRemoved;
        }
    }
}
