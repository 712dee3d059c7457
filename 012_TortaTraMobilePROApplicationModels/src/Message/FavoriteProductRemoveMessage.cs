using TortaTra.Mobile.PRO.Application.Models.Entities;

namespace TortaTra.Mobile.PRO.Application.Models.Message
{
    /// <summary>
    /// Sent after a product was removed from the favourites; Product already has IsFavorite
    /// cleared.
    /// </summary>
    public class FavoriteProductRemoveMessage
    {
        public ObservableProduct Product { get; set; }
    }
}
