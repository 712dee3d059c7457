/*
 * Records the current Entity Framework Core model for ProContext, which the migration tools
 * compare against the context to work out what a new migration must change.
 */
using TortaTra.Mobile.PRO.Data.Services.Contexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TortaTra.Mobile.PRO.Data.Services.Migrations
{
    [DbContext(typeof(ProContext))]
    partial class ProContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.0-rtm-26452");

            modelBuilder.Entity("TortaTra.Mobile.PRO.Data.Models.Entities.SettingsData", b =>
                {
                    // ValueGeneratedOnAdd marks Id as generated by the store, matching the
                    // Autoincrement column created in InitialCreate.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("LanguageSelected");

                    b.HasKey("Id");

                    b.ToTable("Settings");
                });
        }
    }
}
