using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Services.Contexts;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// The settings row in the SQLite database opened by <see cref="ProContext.RegisterAsync"/>;
    /// the row is added on the first save.
    /// </summary>
    public class SettingsRepository : ISettingsRepository
    {
        /// <summary>
        /// English until a language has been saved.
        /// </summary>
        public async Task<AppLanguage> GetSelectedAppLanguageAsync()
        {
            using (var context = new ProContext())
            {
                var settings = await context.Settings.FirstOrDefaultAsync();

                return settings?.LanguageSelected ?? AppLanguage.English;
            }
        }

        public async Task SetAppLanguageAsync(AppLanguage appLanguage)
        {
            using (var context = new ProContext())
            {
                var settings = await context.Settings.FirstOrDefaultAsync();

                if (settings == null)
                {
                    settings = new SettingsData();
                    context.Settings.Add(settings);
                }

                settings.LanguageSelected = appLanguage;

                await context.SaveChangesAsync();
            }
        }
    }
}
