using TortaTra.Mobile.PRO.Core.Enums;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// The app language the user chose, kept on the device.
    /// </summary>
    public interface ISettingsService
    {
        Task<AppLanguage> GetSelectedAppLanguageAsync();
        Task SetAppLanguageAsync(AppLanguage appLanguage);
    }
}
