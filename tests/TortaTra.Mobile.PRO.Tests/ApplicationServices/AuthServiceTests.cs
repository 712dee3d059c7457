/*
 * Runs AuthService over the real UserService chain, built from the app's config.prod.json with the
 * API base URL switched to an in-process stub on a free port. Each test starts from a new settings
 * file and a new stub. One test saves a signed-in user and checks that startup signs them out when
 * the silent sign-in fails. The other fakes only the interactive sign-in and checks that a user
 * without a subscription is refused and left signed out.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Builder;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using Plugin.Settings;
using TortaTra.Mobile.PRO.Application.Services.Authentication;
using TortaTra.Mobile.PRO.Application.Services.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Business.Services;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Data.External.Services;
using TortaTra.Mobile.PRO.Data.Services.Repositories;
using TortaTra.Mobile.PRO.Stubs.Api;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.ApplicationServices
{
    /// <summary>
    /// AuthService over the real user service, its MSAL client and the API stub, with the app's
    /// config.prod.json pointed at the stub's port and a fresh settings file.
    /// </summary>
    [Collection("Phone")]
    public class AuthServiceTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system choose a free port. The actual address is read back
        /// from Urls when the configuration is built.
        /// </summary>
        private readonly WebApplication _stub = StubServer.Start("http://127.0.0.1:0");
        private readonly AppSettingsService _settings;
        private readonly UserService _users;

        public AuthServiceTests()
        {
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            Mapper.Reset();
            AutoMapper.Configuration.Configure();
            // The file is read from the test output folder. Only the app-and-registration base URL
            // is replaced below, and the rest is used as read.
            var configuration = JsonConvert.DeserializeObject<Configuration>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.prod.json")));
            configuration.Infrastructure.AppAndRegistrationApi.BaseUrl = _stub.Urls.First();
            // The chain is built by hand: UserRepository over ApiConnectService over
            // RequestService, all sharing one configuration.
            _users = new UserService(new UserRepository(
                new ApiConnectService(configuration, new RequestService(new ErrorResolveService(), configuration)), configuration));
            _settings = new AppSettingsService(null, new TranslationService());
        }

        public void Dispose()
        {
            // The stub is stopped before the settings file is removed, and the Phone collection
            // keeps the shared CrossSettings path from being changed by a parallel test.
            _stub.StopAsync().GetAwaiter().GetResult();
            File.Delete(CrossSettings.FilePath);
        }

        [Fact]
        public async Task A_stored_user_whose_silent_sign_in_fails_is_logged_out()
        {
            // What the app saves after a sign-in.
            _settings.SaveAccessToken("token");
            // The saved user carries an account id, so startup has an account to try the silent
            // sign-in with.
            _settings.SaveLoggedInUser(new UserAccount { Username = "ola.nordmann@example.no", HomeAccountId = new AccountId("oid.tid", "oid", "tid") });
            _settings.SetCurrentUserUniqueId(Guid.Parse("11111111-1111-1111-1111-111111111111"));

            // The await completes without throwing even though the silent sign-in fails; the
            // failure shows only as the cleared user below.
            await new AuthService(_users, _settings).InitializeAppAuthenticationAsync();

            Assert.False(_settings.UserIsLoggedIn());
            Assert.Null(_settings.GetLoggedInUser());
        }

        [Fact]
        public async Task A_contact_without_subscription_is_refused_with_the_apps_message()
        {
            // Only the sign-in itself is faked. The contact lookup and the subscription check
            // still go through the real service to the stub.
            var auth = new AuthService(new SignInAs("ola.nordmann@example.no", _users), _settings);

            // SignInAs ignores the UI parent, so null is enough.
            var refused = await Assert.ThrowsAsync<AppUserException>(() => auth.LoginAsync(null));

            // The user sees the app's own resource text, not the raw API answer.
            Assert.Equal(PRO.Resources.Resources.ThisUserDoesNotHaveSubscriptionForThisApplication, refused.UserFriendlyMessage);
            // A refused login saves nothing, so no user counts as signed in.
            Assert.False(_settings.UserIsLoggedIn());
        }

        /// <summary>
        /// The user service with the sign-in answered as B2C answers a user who signs in; the
        /// contact and subscription go to the stub.
        /// </summary>
        private sealed class SignInAs : IUserService
        {
            private readonly string _username;
            private readonly IUserService _users;

            public SignInAs(string username, IUserService users)
            {
                _username = username;
                _users = users;
            }

            /// <summary>
            /// Answers at once with a fixed token and a user that has only Username set, so
            /// AuthService moves straight on to the contact and subscription calls.
            /// </summary>
            public Task<LoginResult> LoginAsync(object uiParent, IAccount account = null) =>
                Task.FromResult(new LoginResult { AccessToken = "token", User = new UserAccount { Username = _username } });

            /// <summary>
            /// This and the remaining members pass straight through to the real service.
            /// </summary>
            public Task<Contact> GetContactByUsername(string username, string accessToken) => _users.GetContactByUsername(username, accessToken);

            public void Logout(IAccount account) => _users.Logout(account);

            public Task<LoginResult> AcquireTokenSilentlyAsync(IAccount account) => _users.AcquireTokenSilentlyAsync(account);

            public Task<bool> UserHasAppSubscriptionAsync(Guid contactId, string accessToken) => _users.UserHasAppSubscriptionAsync(contactId, accessToken);
        }
    }
}
