using TortaTra.Mobile.PRO.Application.Models.Entities;

namespace TortaTra.Mobile.PRO.Application.Models.Message
{
    /// <summary>
    /// Sent after a product was saved as a favourite; Product already has IsFavorite set.
    /// </summary>
    public class FavoriteProductAddMessage
    {
        public ObservableProduct Product { get; set; }
    }
}
