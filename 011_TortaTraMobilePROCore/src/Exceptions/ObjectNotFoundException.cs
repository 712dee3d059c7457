using System;

namespace TortaTra.Mobile.PRO.Core.Exceptions
{
    /// <summary>
    /// The API answered 404 Not Found.
    /// </summary>
    public class ObjectNotFoundException : Exception
    {
        public ObjectNotFoundException(string message) : base(message)
        {
        }
    }
}
