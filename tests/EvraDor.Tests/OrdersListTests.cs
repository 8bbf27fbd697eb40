/*
 * Tests the order overview against a private SQLite database. Each test resets state with Priprav,
 * then seeds the server order and line tables through the program's own table writer via Zapis,
 * using rows built by Objednavka and Radek. It reads them back through DB.getSalesOrders and
 * DB.getAllSalesOrderLinesAll and checks the mapped states; the line read takes the order
 * dictionary and is expected to update the orders' states too. Other tests drive view-model
 * commands and FillOrders through the DI container, and one renders an order PDF and checks the
 * text TextPdf extracts from it. Tests that change CurrentCulture restore it in finally, because
 * the culture is shared by everything on the thread.
 */
using System.Collections;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Data;
using EvraDor.Data;
using EvraDor.E;
using EvraDor.Models.HelperClasses;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace EvraDor.Tests
{
    /// <summary>
    /// Přehled objednávek: objednávky a řádky ze serveru (eis_salesorder, eis_salesorderline v soukromé DB),
    /// stavy dodání, vyřešené nedodané řádky (EF LocalOrderLinesSolved) a PDF objednávky.
    /// </summary>
    public class OrdersListTests
    {
        /// <summary>
        /// Evaluated once when the class loads and written as text into the order date columns. Two
        /// days back and sixty days back put orders on either side of an age cutoff used by the
        /// line-state logic: order 202's short line comes back resolved while 201's does not,
        /// though only their dates differ.
        /// </summary>
        static readonly string Nedavno = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss");
        static readonly string Davno = DateTime.Now.AddDays(-60).ToString("yyyy-MM-dd HH:mm:ss");

        [Fact]
        public void getSalesOrders_MapsStatusDeliveryAndPreStock()
        {
            Priprav();
            Zapis(SE.APP_TABLES.eis_salesorder,
                Objednavka("101", 20, Nedavno, termofdelivery: 3, description: "predzas:p2,15.03.2026|pozn."),
                Objednavka("102", 30, Nedavno, termofdelivery: 4, state: 20, workgroup: 1, type: 1));

            Dictionary<long, eis_salesorder> o = DB.getSalesOrders(SE.DBType.PRIVATE_DATA);

            Assert.Equal(SalesOrderStatus.MoneyS5_Invoiced, o[101].Status);
            Assert.Equal(MelriRex.HUB.SalesOrderDelivery.Landator, o[101].Delivery);
            // The type and due date come from the description prefix
            // "predzas:p2,15.03.2026|pozn.". The test expects p2 to give TERMIN2 and the
            // day.month.year part to give 15 March 2026, while order 102, with an empty
            // description, falls back to STANDART.
            Assert.Equal(Sortiment_Terminy.TERMIN2, o[101].PREDZASOBENI_Typ);
            Assert.Equal(new DateTime(2026, 3, 15), o[101].PREDZASOBENI_Splatnost);
            Assert.Equal(SalesOrderSlaveStatus.NONE, o[101].SlaveState);
            // TotalAmount is read from totalamountmst, which Objednavka defaults to 1234.5 when
            // the call leaves totalamount out.
            Assert.Equal(1234.5m, o[101].TotalAmount);

            // Order 102 differs by status 30, term of delivery 4, state 20, workgroup 1 and type
            // 1. The test expects state 20 to show up both in SlaveState and in the master
            // resolution state.
            Assert.Equal(SalesOrderStatus.MoneyS5_OnTheWay, o[102].Status);
            Assert.Equal(MelriRex.HUB.SalesOrderDelivery.CustomerOwn, o[102].Delivery);
            Assert.Equal(Sortiment_Terminy.STANDART, o[102].PREDZASOBENI_Typ);
            Assert.Equal(SalesOrderSlaveStatus.MoneyS5_Invoiced, o[102].SlaveState);
            Assert.Equal(SalesOrderMasterVykrytiStatus.Vyresena, o[102].SalesOrderMasterVykrytiStatus);
            Assert.True(o[102].isReward);
        }

        [Fact]
        public void getAllSalesOrderLinesAll_GivesLineAndOrderStates()
        {
            Priprav();
            Zapis(SE.APP_TABLES.eis_salesorder,
                Objednavka("201", 20, Nedavno),
                Objednavka("202", 20, Davno),
                Objednavka("203", 10, Nedavno),
                Objednavka("204", 20, Nedavno, state: 20));
            // Radek's dodano argument lands in the weight column, so a pair like (5, 2) means five
            // ordered and two delivered. Order 203 has status 10 and nothing delivered, and order
            // 204 has state 20 with a line whose deliverystate is 1.
            Zapis(SE.APP_TABLES.eis_salesorderline,
                Radek(201, "dodaný", 5, 5, dph: "|12.0"), Radek(201, "chybí", 5, 2),
                Radek(202, "starý", 5, 2),
                Radek(203, "čeká", 5, 0),
                Radek(204, "dovykrývaný", 5, 2, deliverystate: 1));
            Dictionary<long, eis_salesorder> o = DB.getSalesOrders(SE.DBType.PRIVATE_DATA);

            // sazba DPH řádku je text "datum|sazba" s desetinnou tečkou: v en-US se nesmí číst desetkrát větší
            CultureInfo kultura = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Dictionary<string, eis_salesorderline> l;
            try
            {
                // Reading lines takes the orders dictionary and is expected to update each order's
                // delivery and resolution states from its lines, which is why the assertions below
                // check o as well as l.
                l = DB.getAllSalesOrderLinesAll(SE.DBType.PRIVATE_DATA, o).ToDictionary(x => x.Name);
            }
            finally
            {
                CultureInfo.CurrentCulture = kultura;
            }

            // SazbaDesetiny holds the rate in tenths of a percent, so the text "|12.0" must give
            // 12.0 × 10 = 120 even under en-US.
            Assert.Equal(120, l["dodaný"].SazbaDesetiny);
            Assert.Equal(OrderLineDeliveryState.Vykryto, l["dodaný"].StavDodani);
            Assert.Equal(OrderLineDeliveryState.Nevykryto_Nedostupne, l["chybí"].StavDodani);
            // Vlozit is the missing quantity: five ordered minus two delivered gives 3.
            Assert.Equal(3, l["chybí"].Vlozit);
            // One fully delivered line and one short line make order 201 partly covered: the order
            // as a whole is Nevykryto while its master resolution state is CastecneVykryta.
            Assert.Equal(OrderDeliveryState.Nevykryto, o[201].StavDodani);
            Assert.Equal(SalesOrderMasterVykrytiStatus.CastecneVykryta, o[201].SalesOrderMasterVykrytiStatus);
            Assert.Equal(OrderLineDeliveryState.Nevykryto_OK, l["starý"].StavDodani);
            Assert.Equal(SalesOrderMasterVykrytiStatus.Vyresena, o[202].SalesOrderMasterVykrytiStatus);
            Assert.Equal(OrderLineDeliveryState.Objednano, l["čeká"].StavDodani);
            Assert.Equal(OrderDeliveryState.Objednano, o[203].StavDodani);
            Assert.Equal(SalesOrderSlaveVykrytiStatus.Vyresena, o[204].SalesOrderSlaveVykrytiStatus);
        }

        [Fact]
        public void getAllSalesOrderLinesAll_UnreadableLine_RaisesIt_FillOrdersLogsIt()
        {
            Priprav();
            Zapis(SE.APP_TABLES.eis_salesorder, Objednavka("601", 20, Nedavno));
            Zapis(SE.APP_TABLES.eis_salesorderline, Radek(601, "bez dat", 5, 5));
            // Nulling text01, the column holding the "date|rate" VAT text, makes the line
            // unreadable without touching any other column.
            new SqliteCommand("UPDATE eis_salesorderline SET text01 = NULL", DB.DBSelector(SE.DBType.PRIVATE_DATA)).ExecuteNonQuery();

            Assert.Throws<InvalidCastException>(() => DB.getAllSalesOrderLinesAll(SE.DBType.PRIVATE_DATA, DB.getSalesOrders(SE.DBType.PRIVATE_DATA)));

            // Touching the view model first keeps the load done at its creation outside the
            // logging window below, so the count covers only the explicit FillOrders call. That
            // call is expected to log the failure once rather than throw the InvalidCastException
            // raised by the direct read.
            _ = DI.DI.VM_ORS; // vznikem už načetl objednávky
            Assert.Equal(1, TestApp.LoggedDuring("Nelze načíst řádky objednávek", () => DI.DI.VM_ORS.FillOrders()));
        }

        [Fact]
        public async Task UndeliveredLine_MarkedSolvedOrAddedToBasket_ComesBackSolved()
        {
            Priprav();
            Zapis(SE.APP_TABLES.eis_salesorder, Objednavka("301", 20, Nedavno));
            Zapis(SE.APP_TABLES.eis_salesorderline, Radek(301, "neřešit", 5, 2), Radek(301, "do košíku", 4, 1));
            Dictionary<string, eis_salesorderline> l = DB.getAllSalesOrderLinesAll(SE.DBType.PRIVATE_DATA, DB.getSalesOrders(SE.DBType.PRIVATE_DATA)).ToDictionary(x => x.Name);
            Assert.Equal(OrderLineDeliveryState.Nevykryto_Nedostupne, l["neřešit"].StavDodani);

            // Each command takes its own line as the argument; awaiting them ensures whatever they
            // store is finished before the lines are read again.
            await l["neřešit"]._MarkLineSolvedCommand(l["neřešit"]);
            await l["do košíku"]._AddToOrderCommand(l["do košíku"]);

            // Lines are read again from the database, not taken from the objects already in l, so
            // the expected Nevykryto_OK states must come from stored data rather than in-memory
            // changes.
            l = DB.getAllSalesOrderLinesAll(SE.DBType.PRIVATE_DATA, DB.getSalesOrders(SE.DBType.PRIVATE_DATA)).ToDictionary(x => x.Name);
            Assert.Equal(OrderLineDeliveryState.Nevykryto_OK, l["neřešit"].StavDodani);
            Assert.Equal(StavPolozkyObjednavky.Vyresena, l["do košíku"].StavPolozkyObjednavky);
            Assert.Equal(OrderLineDeliveryState.Nevykryto_OK, l["do košíku"].StavDodani);
        }

        [Fact]
        public void FillOrders_DropsLocalOrderAlreadyOnServer_LocalOrdersStayPastTheSlots()
        {
            Priprav();
            // The server order's vouchernrext G-501 equals the VoucherNr of the local order added
            // below; FillOrders is expected to use that match to drop the local copy.
            Zapis(SE.APP_TABLES.eis_salesorder, Objednavka("501", 10, Nedavno, vouchernrext: "G-501"));
            // Reading Order01 makes DI create the application view model before its LocalOrders
            // list is used below.
            _ = DI.DI.VM_APP.Order01;
            eis_salesorder lokalni = new eis_salesorder { VoucherNr = "G-501", NoteInt = "{}", DateCreated = DateTime.Now };
            // The order is saved to EF LocalSalesOrders and also added to the in-memory
            // LocalOrders, so it exists in both places the refresh may look.
            using (ApplicationDBContext db = new ApplicationDBContext())
            {
                db.LocalSalesOrders.Add(lokalni);
                db.SaveChanges();
            }
            DI.DI.VM_APP.LocalOrders.Add(lokalni);

            DI.DI.VM_ORS.FillOrders();

            Assert.DoesNotContain(DI.DI.VM_APP.LocalOrders, x => x.VoucherNr == "G-501");
            // The second check expects no entry in LocalOrders with a LocalId of 9 or lower after
            // the refresh.
            Assert.DoesNotContain(DI.DI.VM_APP.LocalOrders, x => x.LocalId <= 9);
        }

        [Fact]
        public void GetPDF_RendersOrderWithLinesAndTotals()
        {
            Priprav();
            // Totals are 1500 without VAT and 1815 with it, so the summary should show VAT as 1815
            // − 1500 = 315.
            Zapis(SE.APP_TABLES.eis_salesorder, Objednavka("401", 20, Nedavno, vouchernr: "OBJ-401", totalamount: 1500m, totalamountvat: 1815m));
            Zapis(SE.APP_TABLES.eis_salesorderline,
                Radek(401, "Hnojivo Alfa", 4, 4, unitprice: 125m, pricevat: 605m),
                Radek(401, "Postřik Beta", 10, 10, unitprice: 0m, pricevat: 1210m));
            Dictionary<long, eis_salesorder> o = DB.getSalesOrders(SE.DBType.PRIVATE_DATA);
            // OrdersPDF reads its lines from VM_ORS.Lines, so the lines must be set before
            // rendering. RadkyBezWpf wraps the list because a real ListCollectionView cannot be
            // constructed without WPF.
            DI.DI.VM_ORS.Lines = RadkyBezWpf.Z(DB.getAllSalesOrderLinesAll(SE.DBType.PRIVATE_DATA, o));

            CultureInfo kultura = CultureInfo.CurrentCulture;
            // cs-CZ renders amounts with a decimal comma, such as 125,00, which the expected
            // strings below rely on.
            CultureInfo.CurrentCulture = new CultureInfo("cs-CZ");
            string text;
            try
            {
                text = TextPdf(Vykresli(o[401]));
            }
            finally
            {
                CultureInfo.CurrentCulture = kultura;
            }

            Assert.Contains("Objednávkač.OBJ-401", text);
            // TextPdf drops all whitespace, so the cells run together: name, 21% rate, unit price
            // 125,00, quantity 4 and price with VAT 605,00, which is 125 × 4 × 1.21. The second
            // line has unitprice 0, yet the test expects 100,00, which equals 1210 / 1.21 / 10.
            Assert.Contains("HnojivoAlfa21%125,004605,00", text);
            Assert.Contains("PostřikBeta21%100,00101210,00", text);
            Assert.Contains("CenabezDPH:1500,00Kč", text);
            Assert.Contains("DPH:315,00Kč", text);
            Assert.Contains("CelkemsDPH:1815,00Kč", text);
        }

        /// <summary>
        /// PDF objednávky cestou ExecuteFile.GetPDF → OrdersPDF.start, vykreslené jako v GetPDF. Bez WPF (Linux) skončí start
        /// v PAGE_HEADER na G.C (její statické barvy jsou typy WPF): hlavičku (logo z prostředku přes G.U.LoadImage
        /// a MigraDocFilenameFromByteArray) a zbylé kroky CreatePage pak dokončí test.
        /// </summary>
        static byte[] Vykresli(eis_salesorder order)
        {
            OrdersPDF pdf = new OrdersPDF();
            Document document;
            try
            {
                // Where WPF is available, start builds the whole document and the catch below is
                // not entered.
                document = pdf.start(order);
            }
            catch (TypeInitializationException)
            {
                // After the failure the partly built document is still held in OrdersPDF's private
                // field document, so the test reads it from there and continues in its last
                // section.
                document = (Document)typeof(OrdersPDF).GetField("document", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pdf);
                Section section = document.LastSection;
                section.Headers.Primary.AddImage(G.U.MigraDocFilenameFromByteArray(G.U.LoadImage("EvraDor.AppData.7ef87e54ac637825142817e4f8ec1c41"))).Width = "19cm";
                // Each step appends to the same section, so the order of this array is the order
                // of the printed blocks.
                foreach (string krok in new[] { "PAGE_FOOTER", "ORDER_HEADER", "ORDER_ADDRESS_DELIVERY", "ORDER_DETAILS", "ORDER_ITEMS_HEADER", "ORDER_ITEMS_ITEMS", "ORDER_SUMMARY", "DOCUMENT_FOOTER" })
                {
                    MethodInfo m = typeof(OrdersPDF).GetMethod(krok, BindingFlags.NonPublic | BindingFlags.Instance);
                    // Each step gets the first N items of (section, order, false), N being its
                    // parameter count, so steps taking only the section, or the section and the
                    // order, receive a matching argument list.
                    m.Invoke(pdf, new object[] { section, order, false }.Take(m.GetParameters().Length).ToArray());
                }
            }

            document.UseCmykColor = true;
            // The true argument asks the renderer for Unicode text, which keeps characters such as
            // ř and á recoverable through the ToUnicode maps that TextPdf decodes.
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true) { Document = document };
            renderer.RenderDocument();
            using MemoryStream ms = new MemoryStream();
            renderer.Save(ms, true);
            return ms.ToArray();
        }

        /// <summary>
        /// Po startu aplikace: tabulky objednávek ze serveru v soukromé DB (vznikají jinak až při synchronizaci aktivované
        /// aplikace, zde stejnou funkcí programu nad PRIVATE_DATA) prázdné, veřejná DB připojená (řádky se spojují s eis_product),
        /// EF úložiště zmigrované a bez vyřešených řádků.
        /// </summary>
        static void Priprav()
        {
            // Order matters: the app must start before tables can be emptied and the public DB
            // attached, and Migrate runs before the solved-lines table is cleared so that the
            // table exists.
            TestApp.Start();
            TestApp.EmptyOrderTables();
            TestApp.AttachPublic();
            using ApplicationDBContext db = new ApplicationDBContext();
            db.Database.Migrate();
            // Loading every row and removing the range clears all solved lines, so a line marked
            // solved in one test cannot affect another.
            db.LocalOrderLinesSolved.RemoveRange(db.LocalOrderLinesSolved.ToList());
            db.SaveChanges();
        }

        /// <summary>Zapíše řádky do tabulky programovým DB.WriteTable (sloupce podle POG, ostatní prázdné).</summary>
        static void Zapis(SE.APP_TABLES tabulka, params Dictionary<string, object>[] radky)
        {
            var cn = DB.DBSelector(SE.DBType.PRIVATE_DATA);
            // pti comes from the shared SG.ExistujiciTabulky registry, so its DATA.DataTable is
            // replaced on every call.
            PogTableInfo pti = SG.ExistujiciTabulky[tabulka];
            // Reading the current table supplies the column names and types, and any rows already
            // present stay in dt next to the new ones.
            DataTable dt = DB.ReadTable(cn, tabulka.ToString());
            foreach (Dictionary<string, object> hodnoty in radky)
            {
                DataRow r = dt.NewRow();
                foreach (DataColumn c in dt.Columns)
                    r[c] = hodnoty.TryGetValue(c.ColumnName, out object v) ? v : c.DataType == typeof(string) ? "" : 0;
                dt.Rows.Add(r);
            }
            pti.DATA.DataTable = dt;
            Assert.True(DB.WriteTable(SE.ValidatorMode.DATA, cn, pti));
        }

        /// <summary>
        /// Builds one eis_salesorder row keyed by column name. The id fills evidioid and, with
        /// prefix E, extid, and datepay also fills datecreated and dateapproved, so all three dates
        /// are equal.
        /// </summary>
        static Dictionary<string, object> Objednavka(string id, int status, string datepay, int termofdelivery = 2, int state = 0,
            int workgroup = 0, int type = 0, string description = "", string vouchernr = "", string vouchernrext = "", decimal totalamount = 1234.5m, decimal totalamountvat = 1493.75m)
            => new Dictionary<string, object>
            {
                ["evidioid"] = id, ["extid"] = "E" + id, ["vouchernr"] = vouchernr, ["vouchernrext"] = vouchernrext, ["status"] = status, ["state"] = state,
                ["datecreated"] = datepay, ["datepay"] = datepay, ["dateapproved"] = datepay, ["eis_termofdeliveryid"] = termofdelivery,
                ["workgroup"] = workgroup, ["type"] = type, ["description"] = description,
                ["totalamountmst"] = totalamount, ["totalamountvatmst"] = totalamountvat,
            };

        /// <summary>
        /// Builds one eis_salesorderline row linked to its order through eis_salesorderid. The
        /// delivered quantity is stored in weight, and dph goes to text01 as the date|rate text
        /// with an empty date part.
        /// </summary>
        static Dictionary<string, object> Radek(int objednavka, string nazev, int mnozstvi, int dodano, int deliverystate = 0,
            decimal unitprice = 10m, decimal pricevat = 60.5m, string dph = "|21")
            => new Dictionary<string, object>
            {
                ["eis_salesorderid"] = objednavka, ["productname"] = nazev, ["productdescription"] = "K" + nazev, ["quantity"] = mnozstvi,
                ["weight"] = dodano, ["deliverystate"] = deliverystate, ["unitpricemst"] = unitprice, ["pricevatmst"] = pricevat,
                ["text01"] = dph, ["extid"] = "X" + nazev, ["evidioid"] = "L" + nazev,
            };

        /// <summary>
        /// Text PDF: řetězce operátorů Tj/TJ obsahových proudů stránek, glyfy převedené podle ToUnicode písma (Tf), bez mezer.
        /// </summary>
        static string TextPdf(byte[] pdf)
        {
            StringBuilder sb = new StringBuilder();
            using PdfDocument doc = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.ReadOnly);
            foreach (PdfPage page in doc.Pages)
            {
                // Fonts are collected per page because resource names belong to that page's
                // resources; each map turns a glyph code into text.
                Dictionary<string, Dictionary<int, string>> pisma = new();
                PdfDictionary fonts = page.Resources.Elements.GetDictionary("/Font");
                foreach (string jmeno in fonts.Elements.Keys)
                {
                    Dictionary<int, string> mapa = new();
                    PdfDictionary tu = (fonts.Elements.GetDictionary(jmeno)).Elements.GetDictionary("/ToUnicode");
                    // A font without a ToUnicode stream gets an empty map, so all of its glyphs
                    // come out as "?".
                    string cmap = tu == null ? "" : Encoding.ASCII.GetString(tu.Stream.UnfilteredValue);
                    // The CMap holds bfchar blocks of pairs <code> <unicode> and bfrange blocks of
                    // triples <low> <high> <unicode>. The char pattern has an empty middle group
                    // so that both kinds use the same group numbers.
                    foreach (Match b in Regex.Matches(cmap, @"beginbf(char|range)(.*?)endbf", RegexOptions.Singleline))
                        foreach (Match m in Regex.Matches(b.Groups[2].Value, b.Groups[1].Value == "char" ? @"<(\w+)>\s*()<(\w+)>" : @"<(\w+)>\s*<(\w+)>\s*<(\w+)>"))
                        {
                            int od = Convert.ToInt32(m.Groups[1].Value, 16), u = Convert.ToInt32(m.Groups[3].Value, 16);
                            int po = m.Groups[2].Length > 0 ? Convert.ToInt32(m.Groups[2].Value, 16) : od;
                            // A range maps each code to the start value plus its offset: <0003>
                            // <0005> <0041> gives 3 → A, 4 → B and 5 → C. A single pair has high
                            // equal to low and maps one code.
                            for (int g = od; g <= po; g++) mapa[g] = char.ConvertFromUtf32(u + g - od);
                        }
                    pisma[jmeno] = mapa;
                }
                Dictionary<int, string> aktualni = null;
                void Prochazej(CObject obj)
                {
                    if (obj is COperator op)
                    {
                        // Tf's first operand names the font, so the strings that follow decode
                        // with that font's map until the next Tf.
                        if (op.OpCode.Name == "Tf") aktualni = pisma[((CName)op.Operands[0]).Name];
                        foreach (CObject x in op.Operands) Prochazej(x);
                    }
                    else if (obj is CSequence seq) foreach (CObject x in seq) Prochazej(x);
                    else if (obj is CString s)
                        for (int i = 0; i + 1 < s.Value.Length; i += 2)
                            sb.Append(aktualni.TryGetValue((s.Value[i] << 8) | s.Value[i + 1], out string ch) ? ch : "?");
                }
                Prochazej(ContentReader.ReadContent(page));
            }
            // Removing all whitespace makes the checks independent of how lines and cells were
            // split across text operators.
            return Regex.Replace(sb.ToString(), @"\s", "");
        }

        /// <summary>
        /// Seznam řádků pro OrdersPDF bez WPF: ListCollectionView referenčního sestavení WPF nejde zkonstruovat, proto vznikne
        /// bez konstruktoru a z WPF nabízí jen SourceCollection, kterou OrdersPDF čte.
        /// </summary>
        sealed class RadkyBezWpf : ListCollectionView
        {
            IList radky;
            /// <summary>
            /// Exists only because a subclass must declare a constructor chaining to a base one; Z
            /// never calls it.
            /// </summary>
            RadkyBezWpf() : base(null) { }
            public override IEnumerable SourceCollection => radky;
            public static ListCollectionView Z(IList radky)
            {
                // GetUninitializedObject creates the instance without running any constructor, so
                // no WPF base constructor executes and only radky is set.
                RadkyBezWpf v = (RadkyBezWpf)RuntimeHelpers.GetUninitializedObject(typeof(RadkyBezWpf));
                v.radky = radky;
                return v;
            }
        }
    }
}
