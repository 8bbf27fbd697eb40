using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using EvraDor.Data;
using EvraDor.E;
using EvraDor.Models;
using EvraDor.Models.HelperClasses;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using MelriRex.HUB;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Xunit;
using static EvraDor.Synchronizator.Classes.SE;
using DB = OS_LandaTor_Dalteto.Synchronizator.Classes.DB;

namespace EvraDor.Tests
{
    /// <summary>
    /// Objednávky: množství v košíku (VM_eis_product), součty (VM_APP.ReCalcOrder), sloty v EF úložišti
    /// (eis_salesorder.SaveTempOrder, _SetActive → SetOrder), lokální objednávka ze slotu a její odeslání HUBu.
    /// </summary>
    public class OrderTests
    {
        /// <summary>
        /// Lazy makes the rates get written only once per test process, however many tests call
        /// NactiSazbyDPH, so eis_vatcode gets no duplicate rows.
        /// </summary>
        static readonly Lazy<bool> SazbyDPH = new Lazy<bool>(ZapisSazbyDPH);

        /// <summary>Sazby DPH, které čte ReCalcOrder: VM_APP.PRE_Init_APP je načte z DB (jako před naplněním sortimentu).</summary>
        static void NactiSazbyDPH(VM_Application app)
        {
            _ = SazbyDPH.Value;
            // Runs after the rates are written so that PRE_Init_APP reads them.
            app.PRE_Init_APP();
        }

        /// <summary>EF úložiště (lokální DB uživatele) zůstává mezi běhy testů: produkty a poznámky tohoto běhu mají vlastní kód.</summary>
        static readonly string Beh = "-" + Guid.NewGuid().ToString("N")[..8];

        /// <summary>
        /// Sazby DPH jako po synchronizaci: eis_vatcode ve veřejné DB (name: 0 snížená, 1 základní, 2 nulová), která se pak
        /// znovu připojí k privátní (DB.AttachPublicToPrivate ji do PUB zkopíruje).
        /// </summary>
        static bool ZapisSazbyDPH()
        {
            PogTableInfo pti = SG.ExistujiciTabulky[APP_TABLES.eis_vatcode];
            SqliteConnection pub = DB.DBSelector(DBType.PUBLIC_DATA);
            pti.DATA.DataTable = DB.ReadTable(pub, pti.TableName);
            // 7101 is base rate (name 1, 21 %) and 7102 reduced (name 0, 12 %); products refer to
            // them through ID_VatCode.
            foreach (var (id, typ, procent) in new[] { ("7101", "1", "21"), ("7102", "0", "12") })
            {
                DataRow dr = pti.DATA.DataTable.NewRow();
                (dr["evidioid"], dr["extid"], dr["name"], dr["percent"]) = (id, "DPH" + id, typ, procent);
                pti.DATA.DataTable.Rows.Add(dr);
            }
            Assert.True(DB.WriteTable(ValidatorMode.DATA, pub, pti));
            // Reattaching is needed for the private connection to see the rows just written to the
            // public DB.
            TestApp.AttachPublic();
            return true;
        }

        /// <summary>
        /// Start programu, EF úložiště (Migrate) a produkty v AllProducts; dodací adresy zákazníka.
        /// Konstruktory VM_APP_Order a VM_APP_Sortiment zakládají DispatcherTimer (WPF na Linuxu neběží): lokátor dostane
        /// instance bez konstruktoru, jejichž setFilter / SORTIMENT_SetFilter bez Products nic nefiltrují.
        /// </summary>
        static VM_Application Priprav(params VM_eis_product[] produkty)
        {
            TestApp.Start();
            TestApp.EmptyOrderTables(); // přehled objednávek (FillOrders) čte i objednávky ze serveru
            using (var db = new ApplicationDBContext()) db.Database.Migrate();
            foreach (string pole in new[] { "_VM_APP_ORDER_SINGLETON", "_VM_APP_Sortiment_SINGLETON" })
            {
                FieldInfo fi = typeof(DI.DI).GetField(pole, BindingFlags.NonPublic | BindingFlags.Static)!;
                // Only an empty field is filled, so an instance already in the locator is kept.
                if (fi.GetValue(null) == null)
                    fi.SetValue(null, RuntimeHelpers.GetUninitializedObject(fi.FieldType));
            }
            VM_Application app = DI.DI.VM_APP;
            app.AllProducts = new ObservableCollection<VM_eis_product>(produkty);
            Adresy(app);
            return app;
        }

        /// <summary>Dodací adresy patří DB vybraného uživatele: nastaví se až po jejím načtení (přístup ke slotu).</summary>
        static void Adresy(VM_Application app)
        {
            // Reading the slot loads the selected user's DB; addresses set before that would not
            // belong to it.
            _ = app.Order01;
            app.DodaciAdresy = new ObservableCollection<Nastaveni.DodaciAdresa>
            {
                new() { adrExtIdCust = "ADR1", nazev = "Farma", ulice = "Polní 1", mesto = "Lhota", psc = "11000" },
                new() { adrExtIdCust = "ADR2", nazev = "Sklad", ulice = "Lesní 2", mesto = "Lhota", psc = "11000" },
            };
        }

        /// <summary>Produkt tak, jak jej skládá DB.getProducts (ceny bez DPH, sazba, body, balení).</summary>
        static VM_eis_product Produkt(string extId, int baleni, decimal cena, decimal cenaAkce, decimal cenaP1, int dph, decimal body, bool dopravaZdarma = true) => new VM_eis_product
        {
            ExtId = extId + Beh, VoucherNr = "K" + extId, Name = extId, Package = baleni, PriceNoDiscount = cena, Price = cenaAkce,
            Price_P1_NoDiscount = cenaP1, Price_P2_NoDiscount = cenaP1, ID_VatCode = dph, Points = body, DopravaZdarma = dopravaZdarma,
        };

        [Fact]
        public async Task Quantity_PackageRounding_OneStepsAndRemoveRow_FlagSlotForSharing()
        {
            var p = Produkt("BAL", 6, 10, 10, 9, 7101, 1);
            var app = Priprav(p);
            await app.Order03._SetActive(WorkOrder.Order_C);
            // Reset here so the assertion below shows that a quantity change sets the flag again.
            app.Order03.UploadOrder = false;

            var kroky = new List<int>();
            foreach (Func<Task> krok in new Func<Task>[] { p._AddOneCommand, p._AddPackageCommand, p._AddPackageCommand, p._AddOneCommand,
                p._RemovePackageCommand, p._RemovePackageCommand, p._RemoveOneCommand, p._RemovePackageCommand, p._RemoveOneCommand, p._AddPackageCommand })
            {
                await krok();
                kroky.Add(p.OrderQty);
            }
            // Package size 6. Adding a package rounds up to a multiple of 6 (1→6→12) and removing
            // one rounds down (13→12→6). Single steps move by 1, and the quantity never goes below
            // 0.
            Assert.Equal(new[] { 1, 6, 12, 13, 12, 6, 5, 0, 0, 6 }, kroky);
            // One line of 6 × 10 = 60 without VAT.
            Assert.Equal((1, 60m, true), (app.OrderItemsCount, app.OrderSumWihoutVAT, app.Order03.UploadOrder));

            await p._RemoveRowCommand();
            Assert.Equal((0, 0, 0m), (p.OrderQty, app.OrderItemsCount, app.OrderSumWihoutVAT));
        }

        [Fact]
        public async Task ReCalcOrder_SumsWithAndWithoutVat_DiscountAndPoints_StandardAndTerm1Slot()
        {
            var a = Produkt("SA", 1, 100, 80, 90, 7101, 2);
            var b = Produkt("SB", 1, 50, 50, 45, 7102, 1, dopravaZdarma: false);
            var app = Priprav(a, b);
            NactiSazbyDPH(app);
            (int, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal, decimal, bool) Soucty() =>
                (app.OrderItemsCount, app.OrderSumPoints, app.OrderSumNoDiscountWithoutVAT, app.OrderSumNoDiscountDifference, app.OrderSumWihoutVAT,
                 app.OrderSumBaseBase, app.OrderSumVATBase, app.OrderSumBaseLow, app.OrderSumVATLow, app.OrderSumTotal, app.OrderTransportToPay);

            // standardní slot: ceny po akci, sleva = rozdíl proti ceníkové ceně; DPH 21 % a 12 % podle sazby
            await app.Order04._SetActive(WorkOrder.Order_D);
            a.ChangeOrderQtyByUser(3);
            b.ChangeOrderQtyByUser(2);
            app.ReCalcOrder();
            Assert.Equal((2, 8m, 400m, 60m, 340m, 240m, 50.40m, 100m, 12.00m, 402.40m, true), Soucty());

            // termínový slot T1: cena termínu, sleva proti ceně po zaplacení ve vybrané splatnosti (10 %)
            await app.OrderT1_02._SetActive(WorkOrder.Order_T1_2_G);
            Assert.Equal(Sortiment_Terminy.TERMIN1, app.TERMIN_SELECTED);
            a.ChangeOrderQtyByUser(3);
            b.ChangeOrderQtyByUser(2);
            // Setting the term recalculates the order; there is no ReCalcOrder call before the
            // assertion.
            app.SelectedPredzasobeniTerminP1 = new VM_Predzasobeni_Termin { Splatnost = new DateTime(2031, 3, 31), Sleva = 10 };
            // P1 prices: 3·90 + 2·45 = 360. 21 %: 270 → 56.70. 12 %: 90 → 10.80. Total 427.50. The
            // difference is 400 − 360·0.9 = 76, so it counts the 10 % term discount that the total
            // does not.
            Assert.Equal((2, 8m, 400m, 76m, 360m, 270m, 56.70m, 90m, 10.80m, 427.50m, true), Soucty());

            b.ChangeOrderQtyByUser(0);
            app.ReCalcOrder();
            // Only A remains. 3·90 = 270, 21 % VAT 56.70, total 326.70. Difference 300 − 270·0.9 =
            // 57. A has free transport, so none is payable.
            Assert.Equal((1, 6m, 300m, 57m, 270m, 270m, 56.70m, 0m, 0m, 326.70m, false), Soucty());
        }

        [Fact]
        public async Task Slot_LinesNoteAndDelivery_SurviveSaveTempOrderAndSetOrder_ThroughEfStore()
        {
            var a = Produkt("EA", 1, 10, 10, 9, 7101, 0);
            var b = Produkt("EB", 1, 20, 20, 18, 7101, 0);
            var app = Priprav(a, b);
            await app.Order05._SetActive(WorkOrder.Order_E);
            a.ChangeOrderQtyByUser(4);
            b.ChangeOrderQtyByUser(1);
            (app.OrderNote, app.OrderDelivery, app.OrderPayment, app.OrderDeliveryAdressSelected) = ("na dvůr" + Beh, SalesOrderDelivery.NakladakoveOtevrene, SalesOrderPayment.Hotove1, app.DodaciAdresy[1]);
            app.Order05.SaveTempOrder();

            // jiný uživatel má své sloty ve své DB; po návratu se sloty načtou z úložiště a produkty znovu (jako po startu)
            OSApp_Account puvodni = app.SelectedUser;
            app.SelectedUser = new OSApp_Account { EXTID_eis_user = "jiny-" + Guid.NewGuid().ToString("N") };
            // The other user's local DB needs its schema too; its slot is then empty.
            using (var db = new ApplicationDBContext()) db.Database.Migrate();
            Assert.Empty(app.Order05.LocalLines);
            app.SelectedUser = puvodni;
            Adresy(app);
            var a2 = Produkt("EA", 1, 10, 10, 9, 7101, 0);
            var b2 = Produkt("EB", 1, 20, 20, 18, 7101, 0);
            // New product instances with the same ExtId: the saved quantities must be matched to
            // them by ExtId.
            app.AllProducts = new ObservableCollection<VM_eis_product> { a2, b2 };
            app.POST_Init_APP();
            (app.OrderNote, app.OrderDelivery) = (null, SalesOrderDelivery.Spedice);

            await app.Order05._SetActive(WorkOrder.Order_E);

            Assert.Equal((4, 1, 2), (a2.OrderQty, b2.OrderQty, app.OrderItemsCount));
            // The saved address ADR2 is picked again from the addresses, which were set anew.
            Assert.Equal(("na dvůr" + Beh, SalesOrderDelivery.NakladakoveOtevrene, SalesOrderPayment.Hotove1, "ADR2"),
                (app.OrderNote, app.OrderDelivery, app.OrderPayment, app.OrderDeliveryAdressSelected?.adrExtIdCust));

            // uložená adresa už mezi dodacími není: vybere se první
            app.DodaciAdresy = new ObservableCollection<Nastaveni.DodaciAdresa> { new() { adrExtIdCust = "ADR3", nazev = "Dvůr", ulice = "Nová 3", mesto = "Lhota", psc = "11000" } };
            // The slot is already active; clearing isSelected makes _SetActive load it again.
            app.Order05.isSelected = false;
            await app.Order05._SetActive(WorkOrder.Order_E);
            Assert.Equal("ADR3", app.OrderDeliveryAdressSelected?.adrExtIdCust);
        }

        static eis_salesorder Ulozena(long localId)
        {
            using var db = new ApplicationDBContext();
            return db.LocalSalesOrders.Single(x => x.LocalId == localId);
        }

        [Fact]
        public async Task CreateNewOrderFromSelected_LeavesLocalOrderWithSlotLines_AndEmptySlot_SentUntilHubTakesIt()
        {
            var a = Produkt("NA", 1, 100, 80, 90, 7101, 2);
            var b = Produkt("NB", 1, 50, 50, 45, 7102, 1);
            var app = Priprav(a, b);
            NactiSazbyDPH(app);
            await app.Order02._SetActive(WorkOrder.Order_B);
            a.ChangeOrderQtyByUser(3);
            b.ChangeOrderQtyByUser(2);
            app.ReCalcOrder();
            string poznamka = "ráno" + Beh;
            app.OrderNote = poznamka;
            // Cleared so that the list is read back from the store.
            app.LocalOrders = null; // seznam lokálních objednávek se načte z úložiště (jako po startu)

            app.CreateNewOrderFromSelectedAndCleanUp();
            // jako VM_APP_ConfirmOrder._COMMAND_SendAndGoToOrders: slot se znovu aktivuje
            app.selected_Order.isSelected = false;
            await app.selected_Order._SetActive(app.selected_OrderTYpe);

            eis_salesorder order = Assert.Single(app.LocalOrders, x => x.Note == poznamka);
            var polozky = new Dictionary<string, int> { ["NA" + Beh] = 3, ["NB" + Beh] = 2 };
            // The new order gets an id above the slot records; Order02's slot is record 2.
            Assert.True(order.LocalId > 9);
            Assert.Equal(-order.LocalId, order.GlobalId); // přehled objednávek (VM_ORS.FillOrders) ji už zařadil
            // The totals are those of the standard slot (340 / 402.40); the address defaults to
            // the first one, ADR1.
            Assert.Equal((SalesOrderStatus.Saved, 340m, 402.40m, "ADR1"), (order.Status, order.TotalAmount, order.TotalAmountVat, order.ExtId_DeliveryAddress));
            using (var db = new ApplicationDBContext())
            {
                eis_salesorder ulozena = db.LocalSalesOrders.Single(x => x.LocalId == order.LocalId);
                ulozena.LoadDataFromJSON();
                Assert.Equal(polozky, ulozena.LocalLines);
                eis_salesorder slot = db.LocalSalesOrders.Single(x => x.LocalId == 2);
                slot.LoadDataFromJSON();
                // The slot record itself is emptied in the store, not just in memory.
                Assert.Empty(slot.LocalLines);
            }
            Assert.Same(app.Order02, app.selected_Order);
            Assert.Empty(app.Order02.LocalLines);
            // Quantities and note of the active slot are reset after the order is created.
            Assert.Equal((0, 0, 0, (string)null), (a.OrderQty, b.OrderQty, app.OrderItemsCount, app.OrderNote));

            // odeslání jako z potvrzovací stránky: objednávka čeká (Send), dokud ji HUB nepotvrdí (HUB_2_CLI_SendOrderBinaryOk)
            app.StartTimerForSendingOrders(true);
            // Sending leaves the order in Send until the HUB confirms it.
            Assert.Equal(SalesOrderStatus.Send, Ulozena(order.LocalId).Status);
            // The HUB confirmation carries the LocalId as text.
            app.SetOrderOnHubState(order.LocalId.ToString());
            Assert.Equal(SalesOrderStatus.TRANSPORT_HUB_OK, Ulozena(order.LocalId).Status);
            // A confirmed order stays in the list of local orders.
            Assert.Contains(order, app.LocalOrders);
        }
    }
}
