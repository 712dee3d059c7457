using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Sends mail through the SMTP server named in the configuration's SMTP section.
    /// </summary>
    public class EmailRepository : IEmailRepository
    {
        private readonly IConfiguration _configuration;

        private SmtpConfiguration _smtpConfiguration =>
            _configuration.SMTP;

        public EmailRepository(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Returns false when the server cannot be reached or refuses the message, so the caller
        /// can keep the form open.
        /// </summary>
        public async Task<bool> SendEmailAsync(string fromEmail, string toEmail, string subject, string body)
        {
            try
            {
                using (var message = new MailMessage(fromEmail, toEmail, subject, body))
                using (var client = new SmtpClient(_smtpConfiguration.Host, _smtpConfiguration.Port))
                {
                    client.EnableSsl = _smtpConfiguration.EnableSsl;
                    client.Credentials = new NetworkCredential(_smtpConfiguration.UserName, _smtpConfiguration.Password);

                    await client.SendMailAsync(message);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
