using Microsoft.Data.Sqlite;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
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

        public static string DataHome { get; } = Path.Combine(Path.GetTempPath(), "evrador-tests-" + Environment.ProcessId);

        public static void Start()
        {
            lock (Lock)
            {
                if (bStarted) return;
                Directory.CreateDirectory(DataHome);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
                CFG.JSON = new ConfigJSON { Prostredi = OS_LandaTor_Dalteto.G.Prostredi.debug_MMU_DEVEL, WebServerURL = "http://127.0.0.1:1/external/xmlpogsync/" };
                if (!AppStart.Init(new[] { AppStart.csResetDatabases }))
                    throw new InvalidOperationException("AppStart.Init selhal");
                bStarted = true;
            }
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
                        attached.Close();
                        DB.DetachPublicFromPrivate();
                        break;
                    }
            DB.AttachPublicToPrivate();
        }
    }
}
