/*
 * Holds the SQLite-backed Entity Framework Core context for the Settings table. RegisterAsync
 * stores the database path in a static field and then migrates the database, and every context
 * built afterwards reads that path in OnConfiguring.
 */
using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace TortaTra.Mobile.PRO.Data.Services.Contexts
{
    public class ProContext : DbContext
    {
        private static string _databasePath;

        public DbSet<SettingsData> Settings { get; set; }

        /// <summary>
        /// Initialize Database Context
        /// </summary>
        /// <param name="databasePath"></param>
        /// <returns><see cref="Task"/></returns>
        public async static Task RegisterAsync(string databasePath)
        {
            // Set this before building any context, since OnConfiguring makes the connection
            // string from this static value.
            _databasePath = databasePath;

            try
            {
                using (var context = new ProContext())
                    await context
                        .Database
                        .MigrateAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite($"Filename={_databasePath}");
        }
    }
}
