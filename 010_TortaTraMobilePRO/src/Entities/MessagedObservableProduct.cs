using System;
using TortaTra.Mobile.PRO.Application.Models.Entities;

namespace TortaTra.Mobile.PRO.Entities
{
    /// <summary>
    /// The product as the app's screens show it: an observable product with its own ReceiverId,
    /// which the mapper leaves at the value set here.
    /// </summary>
    public class MessagedObservableProduct : ObservableProduct
    {
        public Guid ReceiverId { get; set; } = Guid.NewGuid();
    }
}
