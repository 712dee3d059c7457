using TortaTra.Mobile.PRO.Data.Models.Response;

namespace TortaTra.Mobile.PRO.Data.External.Extensions
{
    public static class AuthenticationResultHelper
    {
        /// <summary>
        /// A null result counts as failure; only Ok status returns true.
        /// </summary>
        public static bool ConvertResultToBoolean(AuthenticationBaseResult authenticationBaseResult)
        {
            if (authenticationBaseResult == null)
                return false;

            return authenticationBaseResult.Status == AuthenticationRequestStatus.Ok;
        }
    }
}
