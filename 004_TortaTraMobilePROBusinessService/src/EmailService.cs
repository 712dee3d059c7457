/*
 * Forwards outgoing mail to the email repository with all four arguments unchanged and returns its
 * success flag. The EmailRepository implementation catches send failures itself and reports them
 * as false rather than throwing.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Pass-through to the email repository.
    /// </summary>
    public class EmailService : IEmailService
    {
        private readonly IEmailRepository _emailRepository;

        public EmailService(IEmailRepository emailRepository)
        {
            this._emailRepository = emailRepository;
        }

        public async Task<bool> SendEmailAsync(string fromEmail, string toEmail, string subject, string body)
        {
            return await _emailRepository.SendEmailAsync(fromEmail, toEmail, subject, body);
        }
    }
}
