using Microsoft.Data.Sqlite;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using OS_LandaTor_Dalteto.Synchronizator;
using EvraDor.Synchronizator.Classes;
using PRITENIX.Config;
using static EvraDor.Synchronizator.Classes.SE;

// Databáze, DI a konfigurace jsou statické: testy běží po jednom.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EvraDor.Tests
{
    /// <summary>
    /// Spustí datovou část aplikace (AppStart) nad dočasnou složkou dat.
    /// </summary>
    public static class TestApp
    {
        static readonly object Lock = new object();
        static bool bStarted;

        /// <summary>
        /// The process id in the folder name keeps test processes running at the same time from
        /// sharing one data folder.
        /// </summary>
        public static string DataHome { get; } = Path.Combine(Path.GetTempPath(), "evrador-tests-" + Environment.ProcessId);

        public static void Start()
        {
            lock (Lock)
            {
                // Start may be called from every test; under the lock only the first call
                // initialises the application.
                if (bStarted) return;
                Directory.CreateDirectory(DataHome);
                // Set before AppStart.Init so that Init runs with the temporary data home.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
                CFG.JSON = new ConfigJSON { Prostredi = OS_LandaTor_Dalteto.G.Prostredi.debug_MMU_DEVEL, WebServerURL = "http://127.0.0.1:1/external/xmlpogsync/" };
                if (!AppStart.Init(new[] { AppStart.csResetDatabases }))
                    throw new InvalidOperationException("AppStart.Init selhal");
                // Set only after Init succeeds, so a failed Init throws and the next Start tries
                // again.
                bStarted = true;
            }
        }

        /// <summary>
        /// Tabulky objednávek ze serveru v PRIVATE, prázdné: vznikají jinak až při synchronizaci aktivované aplikace,
        /// zde stejnou funkcí programu (SQLiteValidateTable).
        /// </summary>
        public static void EmptyOrderTables()
        {
            foreach (APP_TABLES t in new[] { APP_TABLES.eis_salesorder, APP_TABLES.eis_salesorderline })
            {
                // The table is created first because DELETE on a missing table fails; the DELETE
                // then removes rows left by earlier tests.
                SQLiteFunctions.SQLiteValidateTable(DBType.PRIVATE_DATA, SG.ExistujiciTabulky[t], 2);
                using var cmd = new SqliteCommand("DELETE FROM " + t, DB.DBSelector(DBType.PRIVATE_DATA));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Soubor, do kterého L zapisuje (cesta se ustálí prvním zápisem).</summary>
        public static string LogFile() =>
            (string)typeof(PRITENIX.Log.L).GetField("OUT_LOG_FilePathName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        /// <summary>Spustí akci se zapnutým logem a vrátí, kolik řádků s textem v logu přibylo.</summary>
        public static int LoggedDuring(string _text, Action _action)
        {
            // Returns 0 while the log file does not exist yet.
            static int Count(string text) => LogFile() is string log && File.Exists(log) ? File.ReadLines(log).Count(x => x.Contains(text)) : 0;
            int before = Count(_text);
            CFG.JSON.LOG_Enabled = true;
            try { _action(); }
            finally { CFG.JSON.LOG_Enabled = false; }
            // Only lines added during the action are counted; logging is turned off again even if
            // the action throws.
            return Count(_text) - before;
        }

        /// <summary>
        /// Připojí PUBLIC k PRIVATE jako po synchronizaci (je-li už připojená, nejdřív ji odpojí).
        /// </summary>
        public static void AttachPublic()
        {
            using (var attached = new SqliteCommand("PRAGMA database_list", DB.DBSelector(DBType.PRIVATE_DATA)).ExecuteReader())
                while (attached.Read())
                    if (attached.GetString(1) == "PUB")
                    {
                        // The reader is closed first, because DETACH on a connection with an
                        // unfinished statement fails.
                        attached.Close();
                        DB.DetachPublicFromPrivate();
                        break;
                    }
            DB.AttachPublicToPrivate();
        }
    }
}
