using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Sign-in through the identity library and the signed-in user's contact and subscription.
    /// </summary>
    public interface IUserRepository
    {
        Task<bool> UserHasAppSubscriptionAsync(Guid contactId, string accessToken);
        Task<IEnumerable<ContactData>> SearchContactsByUsernameAsync(string username, string accessToken);

        /// <summary>
        /// Returns null when the sign-in fails or is cancelled.
        /// </summary>
        Task<LoginResultData> LoginAsync(object uiParent, IAccount account = null);
        void Logout(IAccount account);
        Task<LoginResultData> AcquireTokenSilentlyAsync(IAccount account);
    }
}
