using Microsoft.Identity.Client;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Authentication
{
    /// <summary>
    /// Signs the user in and out, and restores the stored session at startup.
    /// </summary>
    public interface IAuthService
    {
        Task InitializeAppAuthenticationAsync();
        Task<bool> LoginAsync(object uiParent);
        void Logout(IAccount account = null);
    }
}
