/*
 * Tests of the local SQLite layer and its setup. One group checks the schema that SG.init builds
 * from the RES resources, column validation and repair, and round trips of text, decimal and blob
 * values through DB.WriteTable and DB.ReadTable. Others check that a failed write rolls back,
 * status reads close their readers, admin connections close, a private connection reads public
 * rows once public is attached, malformed activation keys are refused, configuration constants are
 * set and concurrent log writes are kept. Most tests call TestApp.Start first. The tests read,
 * replace and mutate the DataTable objects held by the shared SG.ExistujiciTabulky entries, so a
 * table read in one step is the one a later WriteTable call writes.
 */
using System.Data;
using System.Globalization;
using System.Resources;
using System.Text;
using EvraDor.Synchronizator.Classes;
using Microsoft.Data.Sqlite;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Xunit;
using static EvraDor.Synchronizator.Classes.SE;
using DB = OS_LandaTor_Dalteto.Synchronizator.Classes.DB;

namespace EvraDor.Tests
{
    /// <summary>
    /// Lokální databáze: schéma z RES (SG.init), zápis a čtení tabulek (DB.WriteTable / DB.ReadTable), PUBLIC připojená
    /// k PRIVATE a aktivační klíč. Čísla se čtou v kultuře en-US, kde
    /// záměna '.' za ',' dává desetkrát větší hodnoty.
    /// </summary>
    public class DbTests
    {
        /// <summary>
        /// Sets the culture of the current thread and restores the old one in the finally block, so
        /// a failing assertion inside the action does not leave the test culture in place for later
        /// tests on that thread.
        /// </summary>
        static void InCulture(string _culture, Action _test)
        {
            CultureInfo old = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(_culture);
            try { _test(); }
            finally { CultureInfo.CurrentCulture = old; }
        }

        static List<string> Columns(SqliteConnection _cn, string _table)
        {
            var columns = new List<string>();
            // The "main." prefix limits the lookup to the connection's own database, so tables in
            // attached databases are not listed.
            using var reader = new SqliteCommand("PRAGMA main.table_info('" + _table + "')", _cn).ExecuteReader();
            while (reader.Read())
                columns.Add(reader.GetString(1));
            return columns;
        }

        /// <summary>
        /// Dumps type, name and SQL of every object in the private, public and sync databases,
        /// ordered by name, so comparing two dumps as strings detects any added, dropped or altered
        /// table or index.
        /// </summary>
        static string Schema()
        {
            var sb = new StringBuilder();
            foreach (DBType dbType in new[] { DBType.PRIVATE_DATA, DBType.PUBLIC_DATA, DBType.SYNC })
            {
                // Each database is read through its own shared connection from DB.DBSelector.
                using var reader = new SqliteCommand("SELECT type, name, sql FROM sqlite_master ORDER BY name", DB.DBSelector(dbType)).ExecuteReader();
                while (reader.Read())
                    sb.Append(dbType).Append('|').Append(reader.GetString(0)).Append('|').Append(reader.GetString(1)).Append('|').Append(reader[2]).Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>Zapíše řádek do DATA tabulky přes DB.WriteTable a vrátí ho tak, jak ho přečte DB.ReadTable.</summary>
        static DataRow WriteAndReadBack(PogTableInfo _pti, SqliteConnection _cn, Dictionary<string, object> _values)
        {
            // Reading the table first gives the new row the column set the database actually has.
            _pti.DATA.DataTable = DB.ReadTable(_cn, _pti.TableName);
            DataRow dr = _pti.DATA.DataTable.NewRow();
            foreach (var kvp in _values)
                dr[kvp.Key] = kvp.Value;
            _pti.DATA.DataTable.Rows.Add(dr);
            // The new row is in the Added state, so WriteTable inserts it.
            Assert.True(DB.WriteTable(ValidatorMode.DATA, _cn, _pti));
            // Reading again replaces the shared DataTable, so the returned row reflects what was
            // stored, not the values put in.
            _pti.DATA.DataTable = DB.ReadTable(_cn, _pti.TableName);
            // Single fails when the row is missing or when a row with the same evidioid was left
            // behind by an earlier run.
            return _pti.DATA.DataTable.Select("evidioid = '" + _values["evidioid"] + "'").Single();
        }

        /// <summary>Smaže řádek přečtený WriteAndReadBack (DB.WriteTable maže řádky ve stavu Deleted).</summary>
        static void Delete(PogTableInfo _pti, SqliteConnection _cn, DataRow _row)
        {
            // The row must still belong to pti.DATA.DataTable; if that table had been replaced by
            // another read, the Deleted row would not reach WriteTable.
            _row.Delete();
            Assert.True(DB.WriteTable(ValidatorMode.DATA, _cn, _pti));
        }

        [Fact]
        public void SgInit_CreatesEveryTableOfRes_SecondRunChangesNothing()
        {
            TestApp.Start();
            // The invariant resource set is enumerated with parent lookup; every key starting with
            // "class_" describes one table.
            var res = new ResourceManager(typeof(EvraDor.Synchronizator.RES)).GetResourceSet(CultureInfo.InvariantCulture, true, true);
            // Substring(6) drops the six characters of "class_", e.g. "class_eis_unit" becomes
            // "eis_unit".
            var resTables = res.Cast<System.Collections.DictionaryEntry>().Select(x => (string)x.Key)
                .Where(x => x.StartsWith("class_")).Select(x => x.Substring(6)).OrderBy(x => x).ToList();
            // Both lists are sorted, so a table missing on either side, or listed twice, fails the
            // comparison.
            Assert.Equal(resTables, SG.ExistujiciTabulky.Values.Select(x => x.TableName).OrderBy(x => x).ToList());

            // Tabulky s cílem ADMIN_INDIVIDUAL__CLIENT_PRIVATE vznikají až po aktivaci (jejich DB určuje aktivace).
            foreach (PogTableInfo pti in SG.ExistujiciTabulky.Values.Where(x => x.DATA_Target != DATA_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PRIVATE))
            {
                // Except only checks that each declared DATA column exists in the database; extra
                // columns in the database do not fail the test.
                Assert.Empty(pti.DATA.ColumnNames.Keys.Except(Columns(DB.DBSelector(pti.DATA_Target), pti.TableName)));
                // SYNC columns are checked only for tables whose SyncType is Synced.
                if (pti.SyncType == SyncType.Synced)
                    Assert.Empty(pti.SYNC.ColumnNames.Keys.Except(Columns(DB.DBSelector(pti.SYNC_Target), pti.TableName)));
            }

            // každou změnu schématu (nová tabulka, sloupec, přestavba tabulky) hlásí validace jako SyncStatus Corrupt
            string before = Schema();
            // Resetting the status makes the check below see only what the second init reports.
            DB.SyncStatus = SyncStatusType.OK;
            Assert.True(SG.init(ValidateExecute.STATIC_TABLE_DB__ALL_NOT_ROAMING));
            Assert.Equal(SyncStatusType.OK, DB.SyncStatus);
            Assert.Equal(before, Schema());
        }

        [Fact]
        public void SQLiteValidateTable_TableWithOtherColumnType_RecreatedWithItsOwnKey()
        {
            TestApp.Start();
            PogTableInfo units = SG.ExistujiciTabulky[APP_TABLES.eis_unit];
            var cn = DB.DBSelector(ValidatorMode.DATA, units);
            // Replaces eis_unit with a table whose name column has a different type, so validation
            // has to rebuild it.
            new SqliteCommand("DROP TABLE eis_unit; CREATE TABLE eis_unit (eis_unitid INTEGER PRIMARY KEY AUTOINCREMENT, name INTEGER)", cn).ExecuteNonQuery();

            DB.SQLiteValidateTable(ValidatorMode.DATA, units);

            using (var reader = new SqliteCommand("PRAGMA main.table_info('eis_unit')", cn).ExecuteReader())
                while (reader.Read())
                    if (reader.GetInt32(5) == 1)
                        Assert.Equal("eis_unitid", reader.GetString(1));
            // Validating the repaired table again must return 0.
            Assert.Equal(0, DB.SQLiteValidateTable(ValidatorMode.DATA, units));
        }

        [Fact]
        public void InicializaceKonstant_LiveSyncsOverHttps_ProductionHasItsOwnFiles()
        {
            // InicializaceKonstant replaces SG.OS_Konfigurace; the saved object is restored in
            // finally so later tests keep the configuration TestApp set up.
            OS_Config saved = SG.OS_Konfigurace;
            try
            {
                SC.InicializaceKonstant(OS_LandaTor_Dalteto.G.Prostredi.ABOServer_LIVE);
                Assert.StartsWith("https://", SG.OS_Konfigurace.WebServerURL);

                SC.InicializaceKonstant(OS_LandaTor_Dalteto.G.Prostredi.GARRANIA_PRODUKCE);
                OS_Config c = SG.OS_Konfigurace;
                Assert.Equal(("public.db", "private.db", "sync.db", "local.db", "GARRANIA", "APP_Exit"),
                    (c.Public.DBFilesName, c.Private.DBFilesName, c.Sync.DBFilesName, c.Local.DBFilesName, c.InstallDirectory, c.APPCENTER_AppExit));
            }
            finally
            {
                SG.OS_Konfigurace = saved;
            }
        }

        [Fact]
        public async Task LogMessageToFileAsync_ConcurrentMessages_AllWritten()
        {
            TestApp.Start();
            // A GUID in "N" format, 32 hex digits, marks only this run's lines in a log file that
            // earlier runs also wrote to.
            string marker = Guid.NewGuid().ToString("N");

            await Task.WhenAll(Enumerable.Range(0, 200).Select(i => Task.Run(() => PRITENIX.Log.L.LogMessageToFileAsync(new PRITENIX.Log.LogEntry { Message = marker + " " + i }))));

            // Exactly 200 marked lines must appear; a lost or doubled write from the parallel
            // tasks changes the count.
            Assert.Equal(200, File.ReadLines(TestApp.LogFile()).Count(l => l.Contains(marker)));

            // log nad 1 MB se archivuje (logfile.001 …); archivů zůstává deset
            string big = new string('x', 1024 * 1024);
            for (int i = 0; i < 11; i++)
                await PRITENIX.Log.L.LogMessageToFileAsync(new PRITENIX.Log.LogEntry { Message = big });
            string dir = Path.GetDirectoryName(TestApp.LogFile());
            Assert.Equal((true, false), (File.Exists(Path.Combine(dir, "logfile.010")), File.Exists(Path.Combine(dir, "logfile.011"))));
        }

        [Fact]
        public void WriteTable_ReadTable_RoundTripsTextDecimalAndBlob()
        {
            TestApp.Start();
            var pub = DB.DBSelector(DBType.PUBLIC_DATA);
            // (byte)(x * 7) wraps modulo 256, and 7 shares no factor with 256, so the 5000 bytes
            // cycle through all 256 values; e.g. x = 37 gives 259, stored as 3.
            byte[] content = Enumerable.Range(0, 5000).Select(x => (byte)(x * 7)).ToArray();
            InCulture("en-US", () =>
            {
                DataRow file = WriteAndReadBack(SG.ExistujiciTabulky[APP_TABLES.sysfiles], pub, new Dictionary<string, object>
                {
                    ["evidioid"] = "dbtests-1", ["objectname"] = "eis_product", ["objectid"] = "9801", ["filename"] = "Příbalový leták 'A'.pdf", ["content"] = content
                });
                Assert.Equal("Příbalový leták 'A'.pdf", file["filename"]);
                Assert.Equal(content, (byte[])file["content"]);
                Delete(SG.ExistujiciTabulky[APP_TABLES.sysfiles], pub, file);

                DataRow product = WriteAndReadBack(SG.ExistujiciTabulky[APP_TABLES.eis_product], pub, new Dictionary<string, object>
                {
                    ["evidioid"] = "dbtests-2", ["extid"] = "DBT9801", ["name"] = "Test", ["pricevatmst"] = 1234.5678m
                });
                // The stored value is converted with the invariant culture, so only a value stored
                // and read back as exactly 1234.5678 passes.
                Assert.Equal(1234.5678m, Convert.ToDecimal(product["pricevatmst"], CultureInfo.InvariantCulture));
                Delete(SG.ExistujiciTabulky[APP_TABLES.eis_product], pub, product);
                // A fresh read confirms the delete reached the database, not just the DataTable.
                Assert.Empty(DB.ReadTable(pub, "eis_product").Select("evidioid = 'dbtests-2'"));
            });
        }

        /// <summary>Dávka vložení, která selže (tabulka v databázi chybí), nenechá spojení v rozpracované transakci.</summary>
        [Fact]
        public void WriteTable_FailedInsertBatch_RollsBackItsTransaction()
        {
            TestApp.Start();
            PogTableInfo units = SG.ExistujiciTabulky[APP_TABLES.eis_unit];
            DataTable saved = units.DATA.DataTable;
            // The in-memory database has no eis_unit table, so every insert in the batch fails.
            using var cn = new SqliteConnection("Data Source=:memory:");
            cn.Open();
            // Clone copies only the structure of the real table, so the 101 rows added below are
            // the only rows WriteTable sees.
            units.DATA.DataTable = DB.ReadTable(DB.DBSelector(ValidatorMode.DATA, units), units.TableName).Clone();
            for (int i = 0; i < 101; i++)
            {
                DataRow dr = units.DATA.DataTable.NewRow();
                // The chained assignment puts the same value in evidioid and extid.
                dr["evidioid"] = dr["extid"] = "dbtests-" + i;
                units.DATA.DataTable.Rows.Add(dr);
            }
            // WriteTable must return false instead of throwing; the shared DataTable is put back
            // whatever the outcome.
            try { Assert.False(DB.WriteTable(ValidatorMode.DATA, cn, units)); }
            finally { units.DATA.DataTable = saved; }
            // Microsoft.Data.Sqlite throws when a command without a transaction runs on a
            // connection with a pending transaction, so this scalar returns 1 (an Int64, hence 1L)
            // only after a rollback.
            Assert.Equal(1L, new SqliteCommand("SELECT 1", cn).ExecuteScalar());
        }

        /// <summary>Čtení stavu databáze (isDatabaseready, getMonthStamp) nenechá otevřený dotaz: tabulku lze pak zrušit.</summary>
        [Fact]
        public void DatabaseStatusReads_CloseTheirReaders()
        {
            TestApp.Start();
            DB.SetDBOk(DBType.PRIVATE_DATA);
            string sError = "";
            // The unknown user "nikdo" makes the check return false with an error ending in "Chyba
            // 2".
            Assert.False(SQLiteFunctions.isDatabaseready(DBType.PRIVATE_DATA, "nikdo", "nikdo", ref sError));
            Assert.EndsWith("Chyba 2", sError);
            // The result is ignored; only whether its reader is closed matters.
            SQLiteFunctions.getMonthStamp(DBType.PRIVATE_DATA);
            // SQLite refuses to drop a table while a statement on the same connection is still
            // running, so this line throws if either read left a reader open.
            new SqliteCommand("CREATE TABLE dbtests_docasna (x); DROP TABLE dbtests_docasna;", DB.DBSelector(DBType.PRIVATE_DATA)).ExecuteNonQuery();
        }

        [Fact]
        public void DisconnectAdminDBs_ClosesBothAdminConnections()
        {
            TestApp.Start();
            Assert.True(DB.connectAdminDBs());
            Assert.True(DB.disconnectAdminDBs());
            // The private static fields are read by reflection and their names are fixed here;
            // renaming them in DB breaks this test.
            foreach (string field in new[] { "dbConSyncINDIVIDUAL", "dbConData_INDIVIDUAL" })
                Assert.Equal(ConnectionState.Closed, ((SqliteConnection)typeof(DB).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).State);
        }

        [Fact]
        public void AttachPublicToPrivate_PrivateConnectionReadsPublicTables()
        {
            TestApp.Start();
            var pub = DB.DBSelector(DBType.PUBLIC_DATA);
            var priv = DB.DBSelector(DBType.PRIVATE_DATA);
            PogTableInfo warehouses = SG.ExistujiciTabulky[APP_TABLES.eis_warehouse];
            DataRow row = WriteAndReadBack(warehouses, pub, new Dictionary<string, object>
            {
                ["evidioid"] = "9701", ["extid"] = "DBT9701", ["name"] = "SK97", ["description"] = "Sklad Brno"
            });
            // Before attaching, the private connection has no eis_warehouse table of its own, so
            // the row can only come through the attached public database.
            Assert.Empty(Columns(priv, "eis_warehouse"));

            TestApp.AttachPublic();
            // GetWarehouses keys its result by evidioid, so "9701" is looked up as 9701.
            var read = DB.GetWarehouses(DBType.PRIVATE_DATA);
            Assert.Equal(("SK97", "Sklad Brno", "DBT9701"), (read[9701].Kod, read[9701].Name, read[9701].EXTID));

            Delete(warehouses, pub, row);
            // Attaching again after the delete leaves the private connection without the test row
            // for later tests.
            TestApp.AttachPublic();
        }

        [Fact]
        public void ActKeyParser_RefusesMalformedKeys()
        {
            // Uppercase hex of the ASCII bytes, e.g. "AB" becomes "4142".
            static string Hex(string _text) => Convert.ToHexString(Encoding.ASCII.GetBytes(_text));
            string guid = Guid.NewGuid().ToString();
            // Cases: null, empty, non-hex text, odd-length hex, no separators, only two parts, a
            // short first part and a short middle part.
            foreach (string key in new[] { null, "", "XYZ1", "ABC", Hex("bez oddelovacu"), Hex(guid + "|" + guid), Hex("kratky|" + guid + "|app"), Hex(guid + "|kratky|app") })
            {
                Assert.False(SecurityNew.testActKeyFromHexString(key, out string customer, out string user));
                // Every refused key must set both out values to "NEEXISTUJICI".
                Assert.Equal(("NEEXISTUJICI", "NEEXISTUJICI"), (customer, user));
            }
        }
    }
}
