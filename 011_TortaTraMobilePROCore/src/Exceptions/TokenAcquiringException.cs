using System;

namespace TortaTra.Mobile.PRO.Core.Exceptions
{
    /// <summary>
    /// The signed-in user's token could not be renewed; the app signs the user out.
    /// </summary>
    public class TokenAcquiringException : Exception
    {
        public TokenAcquiringException(string message) : base(message)
        {
        }
    }
}
