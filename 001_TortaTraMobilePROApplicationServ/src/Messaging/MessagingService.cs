using System;
using System.Collections.Generic;
using System.Linq;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using Xamarin.Forms;


namespace TortaTra.Mobile.PRO.Application.Services.Messaging
{
    /// <summary>
    /// Tracks every subscription per receiver so that a whole receiver can be unsubscribed at once
    /// and duplicate subscriptions are ignored. The registry is static, so it is shared by all
    /// instances of this service.
    /// </summary>
    public class MessagingService : IMessagingService
    {

        /// <summary>
        /// The dictionary containing the target messaging subscription actions and 
        /// type information for a given receiver instance.
        /// </summary>
        private static IDictionary<Guid, IList<MessagingActiveSubscription>> _receiverMessagingSubscriptions =
            new Dictionary<Guid, IList<MessagingActiveSubscription>>();

        /// <summary>
        /// Sends the specified message.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <param name="sender">The sender.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The arguments.</param>
        public void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            MessagingCenter.Send(sender, message, args);
        }

        /// <summary>
        /// Subscribes the specified subscriber.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <typeparam name="TArgs">The type of the arguments.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="message">The message.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="source">The source.</param>
        /// <param name="allowOnlyOneActiveSubscription">If true, a receiver can only have messaging subscription across all subscribers at a given time.</param>
        public void Subscribe<TSender, TArgs>(IMessagingReceiver subscriber, string message, Action<TSender, TArgs> callback, TSender source = null, bool allowOnlyOneActiveSubscription = false) where TSender : class
        {
            // If this receiver already holds a subscription with the same message name, sender
            // type and args type, the call does nothing. The callback is not replaced and the
            // source filter is not updated.
            if (_receiverMessagingSubscriptions.ContainsKey(subscriber.ReceiverId) &&
                _receiverMessagingSubscriptions[subscriber.ReceiverId].Any(
                    mas => mas.Equals(message, typeof(TSender), typeof(TArgs))))
            {
                return;
            }


            // In exclusive mode, every other receiver's subscription with the same message and
            // types is cancelled first. Only the new subscriber then receives that message.
            if (allowOnlyOneActiveSubscription &&
                _receiverMessagingSubscriptions.Values.Any(s => s.Any(mas => mas.Equals(message, typeof(TSender), typeof(TArgs)))))
            {
                //Find subscribers with similar messages and kill their subscriptions
                foreach (var receiverSubscription in _receiverMessagingSubscriptions.Values.SelectMany(v => v).Where(
                    mas => mas.Equals(message, typeof(TSender), typeof(TArgs))).ToList())
                {
                    receiverSubscription.UnsubscribeAction?.Invoke();
                }
            }

            // The subscription is registered with MessagingCenter before it is recorded. The
            // stored unsubscribe action therefore always refers to a live subscription.
            MessagingCenter.Subscribe(subscriber, message, callback, source);

            if (!_receiverMessagingSubscriptions.ContainsKey(subscriber.ReceiverId))
            {
                _receiverMessagingSubscriptions[subscriber.ReceiverId] =
                    new List<MessagingActiveSubscription>();
            }

            var newMessagingActiveSubscription = new MessagingActiveSubscription()
            {
                Name = message,
                SenderType = typeof(TSender),
                ArgsType = typeof(TArgs),
                UnsubscribeAction = () => Unsubscribe<TSender, TArgs>(subscriber, message)
            };

            _receiverMessagingSubscriptions[subscriber.ReceiverId].Add(newMessagingActiveSubscription);
        }

        /// <summary>
        /// Unsubscribes the specified subscriber.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <typeparam name="TArgs">The type of the arguments.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="message">The message.</param>
        public void Unsubscribe<TSender, TArgs>(IMessagingReceiver subscriber, string message) where TSender : class
        {
            MessagingCenter.Unsubscribe<TSender, TArgs>(subscriber, message);

            // This also removes the bookkeeping entry, so a later Subscribe for the same message
            // is not skipped as a duplicate.
            RemoveSavedSubscriptionFromDictionary<TSender, TArgs>(subscriber, message);
        }

        /// <summary>
        /// Usubscribes all messages for receiver.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        public void UsubscribeAllMessagesForReceiver(IMessagingReceiver subscriber)
        {
            if (!_receiverMessagingSubscriptions.ContainsKey(subscriber.ReceiverId))
            {
                return;
            }

            // The list is copied because each UnsubscribeAction removes its own entry from this
            // list.
            foreach (var messagingSubscription in _receiverMessagingSubscriptions[subscriber.ReceiverId].ToList())
            {
                messagingSubscription?.UnsubscribeAction?.Invoke();
            }

            // The receiver's key is kept with an empty list rather than removed from the
            // dictionary.
            _receiverMessagingSubscriptions[subscriber.ReceiverId] = new List<MessagingActiveSubscription>();
        }

        /// <summary>
        /// Removes the saved subscription from dictionary.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <typeparam name="TArgs">The type of the arguments.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="message">The message.</param>
        private void RemoveSavedSubscriptionFromDictionary<TSender, TArgs>(IMessagingReceiver subscriber, string message) where TSender : class
        {
            if (_receiverMessagingSubscriptions.ContainsKey(subscriber.ReceiverId) &&
                _receiverMessagingSubscriptions[subscriber.ReceiverId].Any(
                    mas => mas.Equals(message, typeof(TSender), typeof(TArgs))))
            {
                // Every matching entry is removed, not just the first, so duplicates cannot
                // survive.
                foreach (var x in _receiverMessagingSubscriptions[subscriber.ReceiverId].Where(mas => mas.Equals(message, typeof(TSender), typeof(TArgs))).ToList())
                {
                    _receiverMessagingSubscriptions[subscriber.ReceiverId].Remove(x);
                }
            }
        }
    }
}
