using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Extensions;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Wraps the remote contact service and an MSAL public client built once per instance, so the
    /// token cache is shared by every login, silent refresh and logout made through this
    /// repository.
    /// </summary>
    public class UserRepository :
        IUserRepository
    {
        #region Private Members
        private readonly IApiConnectService _apiConnectService;
        private readonly IConfiguration _configuration;
        private readonly IPublicClientApplication _publicClientApplication;
        #endregion

        #region Private Properties
        private Authentication _authenticationConfiguration =>
            _configuration.Authentication;
        /// <summary>
        /// Authority is base URL, tenant and sign-in policy joined by slashes; the same string is
        /// reused by the silent call so both flows target one policy.
        /// </summary>
        private string _signInAuthority =>
            $"{_authenticationConfiguration.AuthorityBaseUrl}/{_authenticationConfiguration.Tenant}/{_authenticationConfiguration.Policies.SignInPolicy}";
        #endregion

        #region Constructor
        /// <summary>
        /// Initialize an instance of <see cref="UserRepository"/>
        /// </summary>
        /// <param name="apiConnectService">An instance of <see cref="IApiConnectService"/></param>
        /// <param name="configuration">An instance of <see cref="IConfiguration"/></param>
        public UserRepository(IApiConnectService apiConnectService,
            IConfiguration configuration)
        {
            _apiConnectService = apiConnectService;
            _configuration = configuration;

            // Built in the constructor because it depends on the configuration read just above;
            // the client id, authority and redirect URL cannot change afterwards.
            _publicClientApplication = PublicClientApplicationBuilder.Create(_authenticationConfiguration.ClientId)
                .WithB2CAuthority(_signInAuthority)
                .WithRedirectUri(_authenticationConfiguration.RedirectUrl)
                .Build();
        }
        #endregion

        /// <summary>
        /// Returns true or false if the User Contact has an App Subscription
        /// </summary>
        /// <param name="contactId"><see cref="Guid"/></param>
        /// <param name="accessToken"><see cref="string"/></param>
        /// <returns>True or False</returns>
        public async Task<bool> UserHasAppSubscriptionAsync(Guid contactId, string accessToken) =>
           await _apiConnectService.UserHasAppSubscriptionAsync(contactId, accessToken);

        /// <summary>
        /// Returns a Contact instance by the Contact Guid Id
        /// </summary>
        /// <param name="contactGuid"><see cref="Guid"/></param>
        /// <param name="accessToken"><see cref="string"/></param>
        /// <returns><see cref="ContactData"/></returns>
        public async Task<ContactData> GetContactByIdAsync(Guid contactGuid, string accessToken) =>
            await _apiConnectService.GetContactByIdAsync(contactGuid, accessToken);

        /// <summary>
        /// Returns one or more Contacts found by the Username
        /// </summary>
        /// <param name="username"><see cref="string"/></param>
        /// <param name="accessToken"><see cref="string"/></param>
        /// <returns></returns>
        public async Task<IEnumerable<ContactData>> SearchContactsByUsernameAsync(string username, string accessToken) =>
            await _apiConnectService.SearchContactsByUsernameAsync(username, accessToken);

        /// <summary>
        /// Makes the login process and returns the Result of the Login in the form of a <see cref="LoginResultData"/>
        /// </summary>
        /// <param name="uiParent"><see cref="object"/></param>
        /// <param name="account">An optional instance of <see cref="IAccount"/>. Usefool for logins silently when token has expired</param>
        /// <returns></returns>
        public async Task<LoginResultData> LoginAsync(
            object uiParent,
            IAccount account = null) // Useful for silent a login when the token has expired
        {
            // Any failure, including the user cancelling the interactive prompt, is turned into a
            // null result, so callers must treat null as "not signed in".
            try
            {
                // Execute Login
                AuthenticationResult authenticationResult =
                    await _publicClientApplication.AcquireTokenInteractive(_authenticationConfiguration.Scopes)
                        .WithAccount(account)
                        .WithParentActivityOrWindow(uiParent)
                        .ExecuteAsync();

                return authenticationResult is null ?
                    null : ExtractLoginResultData(authenticationResult);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Logout the User
        /// </summary>
        /// <param name="account"><see cref="IAccount"/></param>
        public async void Logout(IAccount account)
        {
            // Remove the user who is singned
            await _publicClientApplication.RemoveAsync(account);
        }

        /// <summary>
        /// Acquire the Token Silently
        /// </summary>
        /// <param name="account"><see cref="IAccount"/>An instance of <see cref="IAccount"/></param>
        /// <returns></returns>
        public async Task<LoginResultData> AcquireTokenSilentlyAsync(IAccount account)
        {
            // A failed silent call also returns null; callers fall back to the interactive login
            // in that case.
            try
            {
                // Execute Login
                AuthenticationResult authenticationResult = await _publicClientApplication.AcquireTokenSilent(_authenticationConfiguration.Scopes, account)
                    .WithAuthority(_signInAuthority, true) // true - forces a call to the server whether the token is valid or not
                    .WithForceRefresh(true)
                    .ExecuteAsync();

                // No null check here, unlike the interactive path, because the call throws rather
                // than returning null on failure.
                return ExtractLoginResultData(authenticationResult);
            }
            catch
            {
                // The user has logged with other policy
                return null;
            }
        }

        #region Private Methods
        /// <summary>
        /// Picks the first cached account whose decoded home identifier ends with the lower-cased
        /// policy name; returns null when none match or the list is empty.
        /// </summary>
        private IAccount GetUserByPolicy(IEnumerable<IAccount> accounts, string policy)
        {
            foreach (var account in accounts)
            {
                // The part before the first dot is taken as base64url text and decoded; an
                // identifier that is not valid base64 throws here.
                string userIdentifier = Base64UrlDecode(account.HomeAccountId.Identifier.Split('.')[0]);
                if (userIdentifier.EndsWith(policy.ToLower())) return account;
            }

            return null;
        }

        private string Base64UrlDecode(string encodedString)
        {
            encodedString = encodedString.Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of four; a 10-character string gets (4 - 10 % 4) % 4 = 2 '='
            // signs, and a 12-character one gets none.
            encodedString = encodedString.PadRight(encodedString.Length + (4 - encodedString.Length % 4) % 4, '=');
            var bytes = Convert.FromBase64String(encodedString);
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        private LoginResultData ExtractLoginResultData(
            AuthenticationResult authenticationResult)
        {
            // UniqueId is converted to a Guid so the app can key contact lookups by it.
            Guid userGuid =
                authenticationResult.UniqueId.ConvertTo
                    <Guid>();
            return new LoginResultData()
            {
                AccessToken = authenticationResult.AccessToken,
                User = new UserData(authenticationResult),
                UniqueUserGuid = userGuid
            };
        }
        #endregion
    }
}
