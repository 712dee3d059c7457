/*
 * Exercises the repositories that work on the device alone. The database test writes the language
 * through SettingsRepository to a throwaway SQLite file, then registers the same file again, which
 * shows that the migration keeps existing rows. The cipher test round-trips one string with
 * hashing and without it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Services.Repositories;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.DataServices
{
    /// <summary>
    /// The repositories that work on this device only: the SQLite settings row and the cipher.
    /// </summary>
    public class LocalRepositoryTests
    {
        [Fact]
        public async Task The_migration_creates_the_database_and_the_language_is_kept_across_starts()
        {
            // A new Guid per run gives each run its own file, so no earlier file can bring a
            // stored language into this one.
            var databasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
            var settings = new SettingsRepository();
            try
            {
                await new DataRepository().RegisterDatabaseAsync(databasePath);
                // On a new database the language read back is English before anything is stored.
                Assert.Equal(AppLanguage.English, await settings.GetSelectedAppLanguageAsync());

                await settings.SetAppLanguageAsync(AppLanguage.Norwegian);
                // Registering a second time on the same path acts as a new app start, and the
                // stored Norwegian must survive it.
                await new DataRepository().RegisterDatabaseAsync(databasePath);
                Assert.Equal(AppLanguage.Norwegian, await settings.GetSelectedAppLanguageAsync());

                await settings.SetAppLanguageAsync(AppLanguage.English);
                Assert.Equal(AppLanguage.English, await settings.GetSelectedAppLanguageAsync());
            }
            finally
            {
                // The delete sits in finally, so the temp file is removed even when an assertion
                // fails.
                File.Delete(databasePath);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void A_value_encrypted_decrypts_back(bool useHashing)
        {
            var crypt = new CryptRepository();

            var encrypted = crypt.Encrypt("ola.nordmann@example.no", useHashing);

            Assert.NotEqual("ola.nordmann@example.no", encrypted);
            Assert.Equal("ola.nordmann@example.no", crypt.Decrypt(encrypted, useHashing));
        }
    }
}
