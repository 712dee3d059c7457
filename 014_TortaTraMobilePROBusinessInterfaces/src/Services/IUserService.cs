/*
 * Business-level counterpart of IUserRepository, returning Contact and LoginResult models instead
 * of its data records.
 */
using TortaTra.Mobile.PRO.Business.Models;
using Microsoft.Identity.Client;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Sign-in, sign-out and the signed-in user's contact and subscription.
    /// </summary>
    public interface IUserService
    {
        /// <summary>
        /// Yields one Contact, where IUserRepository.SearchContactsByUsernameAsync yields a list of
        /// ContactData.
        /// </summary>
        Task<Contact> GetContactByUsername(string username, string accessToken);
        Task<LoginResult> LoginAsync(object uiParent, IAccount account = null);
        /// <summary>
        /// Logout is synchronous and takes the identity library's account.
        /// </summary>
        void Logout(IAccount account);
        Task<LoginResult> AcquireTokenSilentlyAsync(IAccount account);
        Task<bool> UserHasAppSubscriptionAsync(Guid contactId, string accessToken);
    }
}
