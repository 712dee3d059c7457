/*
 * Carries two texts for one error, a technical message and one the user may be shown, and
 * optionally an API error code; ErrorCode stays null unless the three-argument constructor set it.
 */
using System;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Core.Exceptions
{
    /// <summary>
    /// An error with a text the user may be shown.
    /// </summary>
    public class AppUserException : Exception
    {
        public string UserFriendlyMessage { get; }

        public ErrorCode? ErrorCode { get; }

        public AppUserException(string message, string userFriendlyMessage) : base(message)
        {
            UserFriendlyMessage = userFriendlyMessage;
        }

        public AppUserException(string message, string userFriendlyMessage, ErrorCode errorCode) : this(message, userFriendlyMessage)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// The base message is copied from the wrapped exception, or is null when innerException is
        /// null.
        /// </summary>
        public AppUserException(Exception innerException, string userFriendlyMessage) : base(innerException?.Message, innerException)
        {
            UserFriendlyMessage = userFriendlyMessage;
        }
    }
}
