using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using Microsoft.EntityFrameworkCore;

namespace EvraDor.Data
{
    /// <summary>
    /// Lokální úložiště (EF Core): rozpracované a neodeslané objednávky a vyřešené nedodané řádky.
    /// Leží v lokální databázi vybraného uživatele (Local_Individual).
    /// </summary>
    public class ApplicationDBContext : DbContext
    {
        public DbSet<eis_salesorder> LocalSalesOrders { get; set; }

        public DbSet<eis_salesorderline> LocalOrderLinesSolved { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(SG.OS_Konfigurace.Local_Individual.getDBConnectionstring());
        }

        /// <summary>
        /// Modely jsou psány bez nullable anotací: textové sloupce smí být NULL (nový slot objednávky nemá žádný text,
        /// vyprázdněný slot má Note = null).
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            foreach (var property in modelBuilder.Model.GetEntityTypes().SelectMany(x => x.GetProperties()).Where(x => x.ClrType == typeof(string)))
                property.IsNullable = true;
        }
    }
}
