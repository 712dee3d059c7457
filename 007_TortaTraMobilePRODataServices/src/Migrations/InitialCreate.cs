/*
 * Defines the first schema migration for ProContext: Up creates the Settings table with an
 * auto-incrementing integer Id key and a required integer LanguageSelected column, and Down drops
 * that table again.
 */
using TortaTra.Mobile.PRO.Data.Services.Contexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TortaTra.Mobile.PRO.Data.Services.Migrations
{
    [DbContext(typeof(ProContext))]
    [Migration("20180201092236_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-nullable INTEGER, matching the int properties in the model
            // snapshot.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    LanguageSelected = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Named primary key on Id; the SQLite Autoincrement annotation above lets the
                    // database assign Id on insert.
                    table.PrimaryKey("PK_Settings", x => x.Id);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Settings");
        }
    }
}
