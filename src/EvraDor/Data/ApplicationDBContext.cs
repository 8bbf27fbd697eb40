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
    }
}
