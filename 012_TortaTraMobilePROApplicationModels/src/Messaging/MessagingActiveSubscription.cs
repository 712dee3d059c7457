using System;

namespace TortaTra.Mobile.PRO.Application.Models.Messaging
{
    /// <summary>
    /// One subscription a receiver holds: the message name, sender and argument types, and the
    /// action that cancels it.
    /// </summary>
    public class MessagingActiveSubscription
    {
        public string Name { get; set; }

        public Type SenderType { get; set; }

        public Type ArgsType { get; set; }

        public Action UnsubscribeAction { get; set; }

        /// <summary>
        /// True when this subscription is for the given message name, sender type and argument
        /// type.
        /// </summary>
        public bool Equals(string name, Type senderType, Type argsType)
        {
            return Name == name && SenderType == senderType && ArgsType == argsType;
        }
    }
}
