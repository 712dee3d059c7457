using System;

namespace TortaTra.Mobile.PRO.Application.Models.Messaging
{
    /// <summary>
    /// An object that subscribes to messages. SubscribeForMessages is called each time its view
    /// appears; the messaging service keeps the subscriptions under ReceiverId, so the id must
    /// stay the same while it is subscribed.
    /// </summary>
    public interface IMessagingReceiver
    {
        Guid ReceiverId { get; }

        void SubscribeForMessages();
    }
}
