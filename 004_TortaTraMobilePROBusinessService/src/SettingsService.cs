/*
 * Reads and stores the app's selected language by passing both calls straight to the settings
 * repository; no logic is added, so the repository decides where the value is kept and what comes
 * back before any language is set.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    public class SettingsService : ISettingsService
    {
        private readonly ISettingsRepository _settingsRepository;

        public SettingsService(ISettingsRepository settingsRepository)
        {
            this._settingsRepository = settingsRepository;
        }

        public async Task<AppLanguage> GetSelectedAppLanguageAsync() => await _settingsRepository.GetSelectedAppLanguageAsync();
        public async Task SetAppLanguageAsync(AppLanguage appLanguage) => await _settingsRepository.SetAppLanguageAsync(appLanguage);        
    }
}
