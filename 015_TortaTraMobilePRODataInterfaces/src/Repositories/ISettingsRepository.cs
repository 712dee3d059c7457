using TortaTra.Mobile.PRO.Core.Enums;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// The settings row kept in the local database.
    /// </summary>
    public interface ISettingsRepository
    {
        Task<AppLanguage> GetSelectedAppLanguageAsync();
        Task SetAppLanguageAsync(AppLanguage appLanguage);
    }
}
