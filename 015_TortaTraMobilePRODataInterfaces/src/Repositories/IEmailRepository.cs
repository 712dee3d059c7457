using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Sends mail over SMTP.
    /// </summary>
    public interface IEmailRepository
    {
        Task<bool> SendEmailAsync(string fromEmail, string toEmail, string subject, string body);
    }
}
