using System;
using TortaTra.Mobile.PRO.Core.Configuration;

namespace TortaTra.Mobile.PRO.Tests
{
    /// <summary>
    /// The app's settings for tests that build the services by hand: the API and logging URLs at
    /// the given stub address and placeholder B2C sign-in settings, as config.prod.json has them.
    /// </summary>
    internal static class TestConfiguration
    {
        public static Configuration ForStub(string baseUrl)
        {
            return new Configuration
            {
                Authentication = new Authentication
                {
                    AuthorityBaseUrl = "https://127.0.0.1/tfp",
                    Tenant = "tenant",
                    ClientId = Guid.NewGuid().ToString(),
                    RedirectUrl = "msal://redirect",
                    Scopes = new[] { "read" },
                    Policies = new PoliciesConfiguration { SignInPolicy = "B2C_1_signin" }
                },
                Infrastructure = new InfrastructureConfiguration
                {
                    AppAndRegistrationApi = new ApiConfiguration { BaseUrl = baseUrl },
                    LoggingServiceUrl = baseUrl
                }
            };
        }
    }
}
