using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Core.Configuration
{
    /// <summary>
    /// The app's settings, read from config.prod.json by DependencyResolver.RegisterConfiguration.
    /// </summary>
    public interface IConfiguration
    {
        Authentication Authentication { get; }
        InfrastructureConfiguration Infrastructure { get; }
        SmtpConfiguration SMTP { get; }
    }

    public class Configuration : IConfiguration
    {
        public Authentication Authentication { get; set; }
        public InfrastructureConfiguration Infrastructure { get; set; }
        public SmtpConfiguration SMTP { get; set; }
    }

    /// <summary>
    /// B2C sign-in: the authority is AuthorityBaseUrl/Tenant/Policies.SignInPolicy.
    /// </summary>
    public class Authentication
    {
        public string AuthorityBaseUrl { get; set; }
        public string Tenant { get; set; }
        public string ClientId { get; set; }
        public string RedirectUrl { get; set; }
        public string[] Scopes { get; set; }
        public PoliciesConfiguration Policies { get; set; }
    }

    public class PoliciesConfiguration
    {
        public string SignInPolicy { get; set; }
    }

    public class InfrastructureConfiguration
    {
        /// <summary>
        /// The name the app's errors are logged under.
        /// </summary>
        public string ApplicationName { get; set; }
        public ApiConfiguration AppAndRegistrationApi { get; set; }
        public string LoggingServiceUrl { get; set; }
        public string SQLiteDatabase { get; set; }
    }

    public class ApiConfiguration
    {
        public string BaseUrl { get; set; }
    }

    /// <summary>
    /// The mail server that feedback to customer support is sent through.
    /// </summary>
    public class SmtpConfiguration
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public bool EnableSsl { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CustomerSupportEmail { get; set; }
    }
}
