using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Sends a plain mail, such as the user's feedback to customer support.
    /// </summary>
    public interface IEmailService
    {
        Task<bool> SendEmailAsync(string fromEmail, string toEmail, string subject, string body);
    }
}
