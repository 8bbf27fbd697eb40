/*
 * Tests of sales invoices read from the private database and of reward points and reward orders.
 * WritePrivate makes sure a customer table exists in the private database, clears it and writes
 * the given rows through DB.WriteTable, replacing the shared DataTable of that table. Invoice and
 * Points build those rows as string dictionaries. The invoice test then checks status, days to
 * pay, QR payment text and PDF lookup through the downloader queue. The reward tests check point
 * sums per type and user, reward affordability, and a reward order saved to the EF store.
 */
using System.Collections.ObjectModel;
using System.Data;
using EvraDor.Data;
using EvraDor.E;
using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Xunit;
using static EvraDor.Synchronizator.Classes.SE;

namespace EvraDor.Tests
{
    /// <summary>
    /// Faktury (DB.getSalesInvoices → eis_salesinvoice, stahovač PDF) a odměny (body z agb_vrnpohyb,
    /// VM_APP_Rewards / VM_Reward.SetChybi, VM_APP.saveOrderReward do EF úložiště).
    /// </summary>
    public class InvoiceRewardTests
    {
        /// <summary>
        /// Tabulku zákazníka (DATA_Target ADMIN_INDIVIDUAL__CLIENT_PRIVATE) program zakládá až po aktivaci; zákazníkovi leží
        /// v privátní DB, ze které ji čtou DB.getSalesInvoices a getPriznaneBody. Založí ji tam a zapíše řádky přes DB.WriteTable.
        /// </summary>
        static void WritePrivate(APP_TABLES _table, params Dictionary<string, string>[] _rows)
        {
            PogTableInfo pti = SG.ExistujiciTabulky[_table];
            SqliteConnection cn = DB.DBSelector(DBType.PRIVATE_DATA);
            // Creates or repairs the table in the private database before anything is written; the
            // argument 2 is passed as given.
            SQLiteFunctions.SQLiteValidateTable(DBType.PRIVATE_DATA, pti, 2);
            // Clearing the table leaves only the rows of the current call, so earlier tests or
            // runs cannot change the results.
            new SqliteCommand("DELETE FROM " + pti.TableName, cn).ExecuteNonQuery();
            DataTable tbl = new DataTable(pti.TableName);
            // Columns.Add(name) creates string columns, so every value is written as text,
            // including dates and amounts.
            foreach (string sColumn in pti.DATA.ColumnNames.Keys) tbl.Columns.Add(sColumn);
            foreach (var row in _rows)
            {
                DataRow dr = tbl.NewRow();
                foreach (var kv in row) dr[kv.Key] = kv.Value;
                tbl.Rows.Add(dr);
            }
            // All rows are in the Added state, so WriteTable inserts each of them.
            pti.DATA.DataTable = tbl;
            Assert.True(DB.WriteTable(ValidatorMode.DATA, cn, pti));
        }

        /// <summary>
        /// The PDF data id goes in noteint and the QR fields in description; dates are written as
        /// yyyy-MM-dd, and every invoice totals 1210.61 created 14 days ago.
        /// </summary>
        static Dictionary<string, string> Invoice(string _nr, int _status, DateTime _due, string _dataId, string _qr = "") => new()
        {
            ["evidioid"] = _nr, ["extid"] = _nr, ["vouchernr"] = _nr, ["status"] = _status.ToString(), ["datecreated"] = DateTime.Today.AddDays(-14).ToString("yyyy-MM-dd"),
            ["datedue"] = _due.ToString("yyyy-MM-dd"), ["totalamountvatmst"] = "1210.61", ["varsymbol"] = "VS" + _nr, ["noteint"] = _dataId, ["description"] = _qr,
        };

        static Dictionary<string, string> Points(string _user, int _type, string _points)
        {
            // A new GUID per row keeps evidioid and extid unique even when all other values
            // repeat.
            string sId = Guid.NewGuid().ToString("N");
            return new() { ["evidioid"] = sId, ["extid"] = sId, ["zakaznikosobaid"] = _user, ["typbodu"] = _type.ToString(), ["pocetbodu"] = _points };
        }

        [Fact]
        public void Invoices_FromLocalDb_StatusDaysQrText_AndMissingPdfQueued()
        {
            TestApp.Start();
            // Gets the path where a PDF with this data id is expected and writes a file there, so
            // that invoice finds its PDF at once.
            G.U.DATA_ID_TO_FilePath(ObjectType.Invoice, "faktura-pdf-na-disku", out _, out string sHere);
            File.WriteAllText(sHere, "%PDF");
            // A random data id ensures no PDF for it exists on disk.
            string sMissing = "faktura-pdf-" + Guid.NewGuid().ToString("N");
            DateTime due = DateTime.Today;
            // Status 10 due today should be Unpaid with 0 days, status 10 due three days ago
            // UnpaidLate with -3, and status 20 Paid, whose day count is 99999999.
            WritePrivate(APP_TABLES.eis_salesinvoice,
                Invoice("2024001", 10, due, "faktura-pdf-na-disku", "IBAN:CZ6508000000192000145399|SWIFT:GIBACZPX|DPH1Z:1000.50|DPH1:210.11"),
                Invoice("2024002", 10, DateTime.Today.AddDays(-3), sMissing),
                Invoice("2024003", 20, DateTime.Today.AddDays(-3), ""));

            var invoices = DB.getSalesInvoices(DBType.PRIVATE_DATA).ToDictionary(x => x.VoucherNr);
            Assert.Equal((SalesInvoiceStatus.Unpaid, 0), (invoices["2024001"].Status, invoices["2024001"].DaysToPay));
            Assert.Equal((SalesInvoiceStatus.UnpaidLate, -3), (invoices["2024002"].Status, invoices["2024002"].DaysToPay));
            Assert.Equal((SalesInvoiceStatus.Paid, 99999999), (invoices["2024003"].Status, invoices["2024003"].DaysToPay));

            string qr = invoices["2024001"].QRPlatbaFText;
            // Amount, variable symbol, due date as yyyyMMdd, and IBAN plus SWIFT joined by '+' all
            // come from the row's columns and description.
            Assert.StartsWith("SPD*1.0*AM:1210.61*X-VS:VS2024001*DT:" + due.ToString("yyyyMMdd") + "*CC:CZK*ACC:CZ6508000000192000145399+GIBACZPX*", qr);
            // The description's DPH1Z and DPH1 values appear as TB1 and T1, with each '*' encoded
            // as %2A.
            Assert.Contains("%2ATB1:1000.50%2AT1:210.11%2A", qr);

            // PDF, které je na disku, má fakturu hned; chybějící čeká ve frontě stahovače a faktura je dostane, až dorazí
            Assert.Equal(sHere, invoices["2024001"].PDF_File_PathAndName);
            Assert.Null(invoices["2024002"].PDF_File_PathAndName);
            // The missing PDF is still queued in the downloader.
            Assert.False(HUB.HUB.APP_DOWNLOADER.isDone(sMissing));
            byte[] pdf = { 37, 80, 68, 70, 45, 49 };
            G.U.DATA_ID_TO_FilePath(ObjectType.Invoice, sMissing, out _, out string sPath);
            // The whole file arrives as part 0 marked last, and is then stored with the MD5 of the
            // same bytes.
            HUB.HUB.APP_DOWNLOADER.ReceiveDataIDChunk(sMissing, 0, true, pdf);
            HUB.HUB.APP_DOWNLOADER.StoreAndRemove_DataID(sMissing, sPath, rentanix.G.HG.ByteArrayToMD5(pdf));
            // The invoice object created earlier now reports the stored path without being read
            // again.
            Assert.Equal(sPath, invoices["2024002"].PDF_File_PathAndName);

            // fakturu, kterou nelze přečíst, zapíše přehled faktur do logu
            WritePrivate(APP_TABLES.eis_salesinvoice, Invoice("2024004", 10, due, ""));
            // Breaks datecreated directly in the database so reading the row fails.
            new SqliteCommand("UPDATE eis_salesinvoice SET datecreated = 'neplatné datum'", DB.DBSelector(DBType.PRIVATE_DATA)).ExecuteNonQuery();
            // Building the invoice overview must log exactly one entry containing the bad value.
            Assert.Equal(1, TestApp.LoggedDuring("neplatné datum", () => new VM_APP_Invoices()));
        }

        [Fact]
        public void Points_AreSummedForTheUser_ByType()
        {
            TestApp.Start();
            // bez aktivace (testy ji nesmí obejít) nemá aplikace uživatele: jeho EXTID je prázdné
            string user = DI.DI.VM_APP.EXTID_eis_user ?? "";
            // For the user, type 1 rows sum to 1251.25 and type 0 is 99.9; the other user's row
            // and the type 2 row count toward neither sum.
            WritePrivate(APP_TABLES.agb_vrnpohyb,
                Points(user, 1, "1000.5"), Points(user, 1, "250.75"), Points(user, 0, "99.9"),
                Points("jiny-uzivatel", 1, "5000"), Points(user, 2, "7000"));

            var rewards = new VM_APP_Rewards();
            // 1251.25 gives 1251.
            Assert.Equal(1251m, rewards.Priznane);
            // 99.9 gives 99, so the fraction is dropped rather than rounded to the nearest.
            Assert.Equal(99m, rewards.Nepriznane);
            // With nothing ordered, all granted points are available.
            Assert.Equal(1251m, rewards.K_Dipozici);
        }

        [Fact]
        public async Task Reward_IsEnabledOnlyWhenAffordable_ChybiIsWhatIsMissing()
        {
            TestApp.Start();
            WritePrivate(APP_TABLES.agb_vrnpohyb); // konstruktor VM_APP_Rewards čte body z agb_vrnpohyb
            // The shared instance keeps state between tests, so its order lines and granted points
            // are reset here.
            var rewards = DI.DI.VM_APP_REWARDS_INSTANCE;
            rewards.OrderedItems = new ObservableCollection<VM_RewardOrderLine>();
            rewards.Priznane = 500;
            var cheap = new VM_Reward { Nazev = "Hrnek", Price = 300, EXTID_Product = "R1" };
            var exact = new VM_Reward { Nazev = "Deštník", Price = 500, EXTID_Product = "R2" };
            var dear = new VM_Reward { Nazev = "Kolo", Price = 800, EXTID_Product = "R3" };
            rewards.Rewards = new ObservableCollection<VM_Reward> { cheap, exact, dear };
            rewards.ReCalcOrder();
            // With 500 points a reward priced at exactly 500 is still enabled; the 800 one lacks
            // 300.
            Assert.Equal(new[] { (true, 0m), (true, 0m), (false, 300m) }, rewards.Rewards.Select(r => (r.IsEnabled, r.Chybi)));

            // odměna v košíku ubere z bodů k dispozici
            rewards.selectedReward = cheap;
            await rewards._AddCommand();
            Assert.Equal((300m, 200m), (rewards.Celkem, rewards.K_Dipozici));
            // After 300 is in the cart, 200 points remain: Chybi is the price minus available
            // points (300-200=100, 500-200=300, 800-200=600), and a reward is enabled only when
            // that is zero.
            Assert.Equal(new[] { (false, 100m), (false, 300m), (false, 600m) }, rewards.Rewards.Select(r => (r.IsEnabled, r.Chybi)));
        }

        [Fact]
        public void SaveOrderReward_StoresLocalOrderWithItems()
        {
            TestApp.Start();
            WritePrivate(APP_TABLES.agb_vrnpohyb); // konstruktor VM_APP_Rewards čte body z agb_vrnpohyb
            // Migrate brings the EF store schema up to date before the order is saved.
            using (var db = new ApplicationDBContext()) db.Database.Migrate();
            // Two lines for R1 and one for R3, each with its own ID.
            DI.DI.VM_APP_REWARDS_INSTANCE.OrderedItems = new ObservableCollection<VM_RewardOrderLine>
            {
                new() { ID = 2, EXTID_Product = "R1", Price = 300 }, new() { ID = 3, EXTID_Product = "R1", Price = 300 }, new() { ID = 4, EXTID_Product = "R3", Price = 800 },
            };
            var order = new eis_salesorder { Note = "k narozeninám", isReward = true };

            DI.DI.VM_APP.saveOrderReward(order);

            Assert.Contains(order, DI.DI.VM_APP.LocalOrders);
            using var db2 = new ApplicationDBContext();
            // The order's LocalId is set by the save, so the stored row can be found by it.
            eis_salesorder stored = db2.LocalSalesOrders.Single(x => x.LocalId == order.LocalId);
            Assert.Equal((SalesOrderStatus.Saved, "k narozeninám"), (stored.Status, stored.Note));
            // LoadDataFromJSON fills LocalLines from the stored JSON.
            stored.LoadDataFromJSON();
            // Lines are counted per product, so two R1 lines give 2 and one R3 line gives 1;
            // prices are not part of LocalLines.
            Assert.Equal(new Dictionary<string, int> { ["R1"] = 2, ["R3"] = 1 }, stored.LocalLines);
        }
    }
}
