/*
 * Establishes or restores a signed-in session. A token is obtained through the user service,
 * silently at startup or interactively on login, then the CRM contact for that username is looked
 * up and its app subscription is checked. Only after both pass are the token, account, contact id
 * and country index written to app settings. A failed step calls Logout, which clears the stored
 * user data; a missing contact or subscription also throws AppUserException with a localized
 * message.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Authentication;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Resources;
using Microsoft.Identity.Client;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Application.Services.Authentication
{
    public class AuthService : IAuthService
    {
        private readonly IUserService _userService;
        private readonly IAppSettingsService _appSettingsService;

        public AuthService(IUserService userService, IAppSettingsService appSettingsService)
        {
            _userService = userService;
            _appSettingsService = appSettingsService;
        }

        public async Task InitializeAppAuthenticationAsync()
        {
            var user = _appSettingsService.GetLoggedInUser();

            // With no stored account a silent refresh is impossible, so Logout still runs to clear
            // any leftover settings before returning.
            if (user == null)
            {
                Logout();
                return;
            }

            var loginResult = await _userService.AcquireTokenSilentlyAsync(user);

            // A null silent result drops the session instead of prompting the user.
            if (loginResult == null)
            {
                Logout();
                return;
            }

            // The contact must be fetched first because the subscription check needs its
            // ContactId. Saving comes last so a rejected user never leaves persisted data behind.
            var contact = await GetContactFromLoginResultAsync(loginResult);

            await VerifyContactAppSubscriptionAsync(loginResult, contact);

            SaveUserDataLocally(loginResult, contact);
        }

        /// <summary>
        /// Looks up the contact with the freshly acquired access token. When none exists it logs
        /// out before throwing, so no half-built session remains.
        /// </summary>
        private async Task<Contact> GetContactFromLoginResultAsync(LoginResult loginResult)
        {
            var username = loginResult.User.Username;

            var contact = await _userService.GetContactByUsername(username, loginResult.AccessToken);

            if (contact == null)
            {
                Logout();
                throw new AppUserException(
                    $"User with username '{loginResult?.User?.Username}' does not have a Contact entity in CRM",
                    Resources.Resources.ThisUserIsMissingInOurDatabase);
            }

            return contact;
        }

        /// <summary>
        /// Interactive login that passes the stored account, which may be null, to the user
        /// service. It returns false only when no login result comes back; contact and subscription
        /// failures surface as AppUserException.
        /// </summary>
        public async Task<bool> LoginAsync(object uiParent)
        {
            var user = _appSettingsService.GetLoggedInUser();

            var loginResult = await _userService.LoginAsync(uiParent, user);

            if (loginResult == null)
            {
                return false;
            }

            var contact = await GetContactFromLoginResultAsync(loginResult);

            await VerifyContactAppSubscriptionAsync(loginResult, contact);

            SaveUserDataLocally(loginResult, contact);

            return true;
        }

        /// <summary>
        /// The account is optional and falls back to the stored one. Settings are cleared even when
        /// no account is found.
        /// </summary>
        public void Logout(IAccount account = null)
        {
            if (account == null)
            {
                account = _appSettingsService.GetLoggedInUser();
            }

            if (account != null)
            {
                _userService.Logout(account);
            }

            _appSettingsService.ClearUserData();
        }

        private async Task VerifyContactAppSubscriptionAsync(LoginResult loginResult, Contact contact)
        {
            var hasSubscriptionForThisApplication = await _userService.UserHasAppSubscriptionAsync(contact.ContactId, loginResult.AccessToken);

            if (!hasSubscriptionForThisApplication)
            {
                // Passes the just-acquired account explicitly, because on first login it has not
                // been saved to settings yet.
                Logout(loginResult.User);
                throw new AppUserException($"User with username '{loginResult?.User?.Username}' and contactId - '{contact.ContactId}' " +
                    $"does not have subscription for the mobile application",
                    Resources.Resources.ThisUserDoesNotHaveSubscriptionForThisApplication);
            }
        }

        /// <summary>
        /// Called only after the contact and subscription checks succeed.
        /// </summary>
        private void SaveUserDataLocally(LoginResult loginResult, Contact contactModel)
        {
            _appSettingsService.SaveAccessToken(loginResult.AccessToken);
            _appSettingsService.SaveLoggedInUser(loginResult.User);
            _appSettingsService.SetCurrentUserUniqueId(contactModel.ContactId);
            _appSettingsService.SetCurrentUserCountryIndex(contactModel.CountryIndex);
        }
    }
}
