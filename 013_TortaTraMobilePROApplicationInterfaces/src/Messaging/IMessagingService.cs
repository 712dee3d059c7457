using TortaTra.Mobile.PRO.Application.Models.Messaging;
using System;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Messaging
{
    /// <summary>
    /// Messages between view models, views and services, kept per receiver so that a receiver
    /// can be unsubscribed from all of them at once.
    /// </summary>
    public interface IMessagingService
    {
        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
        void Subscribe<TSender, TArgs>(IMessagingReceiver subscriber, string message, Action<TSender, TArgs> callback, TSender source = null, bool allowOnlyOneActiveSubscription = false) where TSender : class;
        void UsubscribeAllMessagesForReceiver(IMessagingReceiver subscriber);
    }
}
