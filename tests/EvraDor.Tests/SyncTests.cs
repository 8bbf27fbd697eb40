/*
 * Tests table download by pointing the client's global server address at a StubServer, running
 * mSync.SyncDownloadTable, and reading the local SQLite table back by evidioid. Sync swaps the
 * address in and restores it afterwards, and the stub's query log shows which requests each run
 * made. The remaining tests call PogTableInfo's copy and hash helpers, DBUniversal's private
 * DeleteTable through reflection, database validation against the registered tables, and the
 * template engine of Functions.GetColumnValue directly.
 */
using EvraDor.Synchronizator.Classes;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Microsoft.Data.Sqlite;
using System.Data;
using System.Reflection;
using Xunit;
using static EvraDor.Synchronizator.Classes.SE;

namespace EvraDor.Tests
{
    /// <summary>
    /// Synchronizace tabulek (mSync.SyncDownloadTable → DBBrarovel) proti náhradě serveru ze stubs/EvraDorServer.
    /// </summary>
    public class SyncTests
    {
        /// <summary>
        /// Builds a row from the id plus alternating column names and values; an odd number of
        /// these arguments throws when the last value is read past the end.
        /// </summary>
        static Dictionary<string, string> Row(string _table, string _id, params string[] _columnsAndValues)
        {
            var row = new Dictionary<string, string> { [_table + "id"] = _id };
            for (int i = 0; i < _columnsAndValues.Length; i += 2)
                row[_columnsAndValues[i]] = _columnsAndValues[i + 1];
            return row;
        }

        /// <summary>Lokální data tabulky: id → hodnota sloupce.</summary>
        static Dictionary<string, string> LocalValues(PogTableInfo _table, string _column) =>
            DB.ReadTable(_table.DATA_Target, _table.TableName).Rows.Cast<DataRow>()
                .ToDictionary(r => r["evidioid"].ToString(), r => r[_column].ToString());

        /// <summary>Spustí synchronizaci tabulky proti serveru; URL serveru se po ní vrátí.</summary>
        static async Task Sync(string _url, PogTableInfo _table)
        {
            // WebServerURL is global configuration read by the sync code, so it is restored in
            // finally even when the sync throws.
            string sOldURL = SG.OS_Konfigurace.WebServerURL;
            SG.OS_Konfigurace.WebServerURL = _url;
            try
            {
                int remaining = 0;
                // The sync is synchronous and takes its counter by ref, so it runs on a pool
                // thread. WaitAsync turns a run longer than 30 seconds into a TimeoutException,
                // although the sync itself keeps running.
                await Task.Run(() => mSync.SyncDownloadTable(_table, ref remaining)).WaitAsync(TimeSpan.FromSeconds(30));
            }
            finally
            {
                SG.OS_Konfigurace.WebServerURL = sOldURL;
            }
        }

        [Fact]
        public async Task SyncDownloadTable_BringsServerRows_ThenOnlyTheChangedRow()
        {
            TestApp.Start();
            await using var server = await StubServer.StartAsync();
            var table = SG.ExistujiciTabulky[APP_TABLES.eis_warehouse];
            // server, který tabulku ještě nemá, odpoví prázdným seznamem (první synchronizace nekončí chybou)
            await Sync(server.SyncURL, table);
            Assert.Empty(LocalValues(table, "name"));
            // Discards the queries of the empty first run so the next check sees only those of the
            // second.
            server.TakeQueries();
            server.WriteTable("eis_warehouse",
                Row("eis_warehouse", "1", "extid", "KES", "name", "Kestřany", "description", "hlavní"),
                Row("eis_warehouse", "2", "extid", "RPS", "name", "Rapotice", "description", ""),
                Row("eis_warehouse", "3", "extid", "BOD", "name", "Body", "description", "věrnostní"));

            await Sync(server.SyncURL, table);
            // With rows on the server, a run asks for the id list and then for the rows
            // themselves.
            Assert.Equal(new[] { "GetIdList eis_warehouse", "GetList eis_warehouse" }, server.TakeQueries());
            Assert.Equal(new Dictionary<string, string> { ["1"] = "Kestřany", ["2"] = "Rapotice", ["3"] = "Body" }, LocalValues(table, "name"));

            // jeden řádek se na serveru změní: druhá synchronizace přinese právě tuto změnu
            server.WriteTable("eis_warehouse",
                Row("eis_warehouse", "1", "extid", "KES", "name", "Kestřany", "description", "hlavní"),
                Row("eis_warehouse", "2", "extid", "RPS", "name", "Rapotice II", "description", ""),
                Row("eis_warehouse", "3", "extid", "BOD", "name", "Body", "description", "věrnostní"));
            await Sync(server.SyncURL, table);
            Assert.Equal(new Dictionary<string, string> { ["1"] = "Kestřany", ["2"] = "Rapotice II", ["3"] = "Body" }, LocalValues(table, "name"));
            Assert.Equal(new Dictionary<string, string> { ["1"] = "hlavní", ["2"] = "", ["3"] = "věrnostní" }, LocalValues(table, "description"));
            server.TakeQueries();

            // beze změny na serveru se stahuje jen seznam id
            await Sync(server.SyncURL, table);
            Assert.Equal(new[] { "GetIdList eis_warehouse" }, server.TakeQueries());

            // lokálně změněný řádek (liší se jen znakem s diakritikou) se ze serveru obnoví
            new SqliteCommand("UPDATE eis_warehouse SET name = 'Kestšany' WHERE evidioid = '1'", DB.DBSelector(table.DATA_Target)).ExecuteNonQuery();
            await Sync(server.SyncURL, table);
            Assert.Equal("Kestřany", LocalValues(table, "name")["1"]);
        }

        [Fact]
        public async Task SyncDownloadTable_UnreadableServerRow_RaisesError()
        {
            TestApp.Start();
            await using var server = await StubServer.StartAsync();
            var table = SG.ExistujiciTabulky[APP_TABLES.eis_productstatus];
            server.WriteTable("eis_productstatus",
                Row("eis_productstatus", "1", "extid", "S1", "eis_productid", "901", "type", "20"),
                Row("eis_productstatus", "2", "extid", "S2", "eis_productid", "902", "type", ""));

            // Row 2 has an empty type, and the test expects reading it to end the sync with a
            // FormatException that surfaces through Sync.
            await Assert.ThrowsAsync<FormatException>(() => Sync(server.SyncURL, table));
        }

        [Fact]
        public async Task SyncDownloadTable_UserFilter_LimitsRows()
        {
            TestApp.Start();
            await using var server = await StubServer.StartAsync();
            var table = SG.ExistujiciTabulky[APP_TABLES.eis_eshop];
            // mSync omezuje eis_eshop podmínkou Name = OS
            server.WriteTable("eis_eshop",
                Row("eis_eshop", "1", "extid", "E1", "name", "OS"),
                Row("eis_eshop", "2", "extid", "E2", "name", "B2B"),
                Row("eis_eshop", "3", "extid", "E3", "name", "OS"));

            await Sync(server.SyncURL, table);

            // Only rows 1 and 3 have the name OS; extid is the column compared because it differs
            // for each row.
            Assert.Equal(new Dictionary<string, string> { ["1"] = "E1", ["3"] = "E3" }, LocalValues(table, "extid"));
        }

        [Fact]
        public async Task SyncDownloadTable_UnreachableServer_RaisesConnectionError()
        {
            TestApp.Start();
            var table = SG.ExistujiciTabulky[APP_TABLES.eis_unit];

            // Nothing listens on port 1 of the loopback address, so the connection fails, and the
            // client is expected to report this as an ArgumentException.
            var error = await Assert.ThrowsAsync<ArgumentException>(() => Sync("http://127.0.0.1:1/external/xmlpogsync/", table));

            Assert.StartsWith("-13 - ", error.Message); // ErrorCodes.Error00013: Nelze pripojit k webovemu serveru
        }

        [Fact]
        public void DBBrarovelGenerateBrarovelCopyObject_TakesCountRowsFrom()
        {
            // A fresh PogTableInfo with one column is enough here; no database or server is used.
            var table = new PogTableInfo(APP_TABLES.eis_unit);
            table.DBBrarovelDataTable.Columns.Add("eis_unitid");
            foreach (var id in new[] { "1", "2", "3", "4", "5" })
                table.DBBrarovelDataTable.Rows.Add(id);

            // Arguments (2, 2) are expected to take two rows starting at index 2, ids 3 and 4,
            // while the source table keeps all five.
            var pack = table.DBBrarovelGenerateBrarovelCopyObject(2, 2);

            Assert.Equal(new[] { "3", "4" }, pack.DBBrarovelDataTable.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            Assert.Equal(5, table.DBBrarovelDataTable.Rows.Count);

            // hashe řádků ze serveru: Actualize je spočte do DBBrarovelMD5, Remove odebere právě zadaná id
            table.DBBrarovelMD5Actualize();
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, table.DBBrarovelMD5.Keys);
            // Actualize fills only DBBrarovelMD5 from the server rows, and DBISMD5 stays empty.
            // Remove takes the ids to drop as dictionary keys.
            Assert.Empty(table.DBISMD5);
            table.DBBrarovelMD5Remove(new Dictionary<string, int> { ["2"] = 0, ["4"] = 0 });
            Assert.Equal(new[] { "1", "3", "5" }, table.DBBrarovelMD5.Keys);
        }

        [Fact]
        public void DeleteTable_RemovesDeletedRowsFromDatabaseAndTable()
        {
            TestApp.Start();
            var table = SG.ExistujiciTabulky[APP_TABLES.eis_unit];
            var cn = DB.DBSelector(table.DATA_Target);
            // Seeds three units directly; Datatable_DATA_Read then loads them into table.DATA so
            // that rows 1 and 3 can be marked deleted in memory.
            new SqliteCommand("DELETE FROM eis_unit; INSERT INTO eis_unit (eis_unitid, evidioid, extid) VALUES (1, '1', 'KS'), (2, '2', 'BAL'), (3, '3', 'L')", cn).ExecuteNonQuery();
            table.Datatable_DATA_Read();
            foreach (DataRow dr in table.DATA.DataTable.Select("eis_unitid <> 2"))
                dr.Delete();

            // DeleteTable is private and static, so reflection calls it with a null target. It is
            // expected to remove the deleted rows from both the database and the in-memory table,
            // leaving only row 2.
            typeof(DBUniversal).GetMethod("DeleteTable", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { ValidatorMode.DATA, table });

            Assert.Equal(new[] { "2" }, table.DATA.DataTable.Rows.Cast<DataRow>().Select(r => r["evidioid"].ToString()));
            Assert.Equal(new Dictionary<string, string> { ["2"] = "BAL" }, LocalValues(table, "extid"));
        }

        [Fact]
        public void ValidateDatabase_RegistersEveryPogTable()
        {
            TestApp.Start();
            // tables starts empty, so every entry present after the call was added by
            // ValidateDatabase.
            PogFiles.init();
            var status = new BGWorkerStatus();
            var tables = new PogTables { POGTables = new Dictionary<APP_TABLES, PogTableInfo>() };

            DBSync.ValidateDatabase(ref status, ref tables, false);

            // Sorting both key sets compares them as sets, whatever the dictionary order.
            Assert.Equal(SG.ExistujiciTabulky.Keys.OrderBy(x => x), tables.POGTables.Keys.OrderBy(x => x));
        }

        [Fact]
        public void GetColumnValue_FillsColumnsAndRegularExpressionBlocks()
        {
            var ds = new DataSet();
            DataTable t = ds.Tables.Add("t");
            t.Columns.Add("name");
            t.Columns.Add("code");
            t.Rows.Add("OneAB-12Three", "K7");

            // The C blocks give "OneAB-12Three" and "K7". The R01 block matches "OneAB-12Three|K7"
            // against its pattern to capture AB, 12 and K7, and its template <[1]-[2]|[3]> turns
            // them into "<AB-12|K7>" between x and y.
            Assert.Equal("x<AB-12|K7>y", Functions.GetColumnValue(ds, @"x[$R01:[$C:name:C$]|[$C:code:C$]:$R01$:One([A-Z]+)-(\d+)Three\|(.*):$R01$:<[1]-[2]|[3]>:01R$]y"));
            // The braced R02 block is expected to take the digits after the hyphen in name, giving
            // "12".
            Assert.Equal("12", Functions.GetColumnValue(ds, @"[$C:{$R02:t:name:$R02$:-(\d+):$R02$:[1]:02R$}:C$]"));

            // blok funkce bez koncové značky svého typu zůstane, jak je
            var unclosed = Task.Run(() => Functions.GetColumnValue(ds, "[$F25:[$C:code:C$]:26F$]"));
            // Running on a task with a ten-second wait makes a parse that never ends fail the test
            // instead of hanging it; the inner C block is still replaced by K7.
            Assert.True(unclosed.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("[$F25:K7:26F$]", unclosed.Result);
        }
    }
}
