/*
 * Writes customer, contact, user, dealer and agb_hlavni rows into the data tables, then checks
 * three things: which accounts a limited or full OZ right gets, how support rows fill the support
 * lists, and which pages block menu navigation. Each data test starts the test app itself and
 * seeds through Fill, which reads the table, appends rows by comma-separated column names and
 * asserts that the write succeeded. Ids in the 91000 and 92000 ranges and extids with the i10-
 * prefix keep these rows apart from other fixtures. The navigation test works only on the shared
 * application view model.
 */
using System.Data;
using EvraDor.DataModels;
using EvraDor.E;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using MelriRex.HUB;
using Microsoft.Data.Sqlite;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Xunit;
using static EvraDor.Synchronizator.Classes.SE;

namespace EvraDor.Tests
{
    /// <summary>
    /// Výběr zákazníka, podpůrné materiály a navigační menu (issue 10).
    /// </summary>
    public class CustomerNavigationTests
    {
        /// <summary>
        /// Zapíše řádky do datové tabulky programem (DB.WriteTable); sloupce jsou oddělené čárkou.
        /// </summary>
        static void Fill(APP_TABLES table, string columns, params object[][] rows)
        {
            var pti = SG.ExistujiciTabulky[table];
            pti.Datatable_DATA_Read();
            string[] names = columns.Split(',');
            foreach (object[] values in rows)
            {
                DataRow row = pti.DATA.DataTable.NewRow();
                // values[i] pairs with names[i]. A value array shorter than the column list throws
                // IndexOutOfRangeException, and extra values are ignored.
                for (int i = 0; i < names.Length; i++)
                    row[names[i]] = values[i];
                pti.DATA.DataTable.Rows.Add(row);
            }
            // Asserting the result stops the test at the point where a write fails.
            Assert.True(DB.WriteTable(ValidatorMode.DATA, pti.DATA_Target, pti));
            // AcceptChanges clears the Added state of the rows just written.
            pti.DATA.DataTable.AcceptChanges();
        }

        [Fact]
        public void GetAccountsNonAdmin_ServesDealerCustomersOrAllButTheAdmin()
        {
            TestApp.Start();
            // Customer 91001 uses the configured admin extid as both its extid and its company.
            string admin = SG.OS_Konfigurace.CUSTOMER_ADMIN_EXTID;
            const string customer = "evidioid,extid,company,name,del_cell,del_www,eis_warehouseid,eis_customergroupid,eis_companyid";
            // company holds the parent extid. C2 names C1 as its parent, while C1 and C3 name
            // themselves.
            Fill(APP_TABLES.eis_customer, customer,
                new object[] { "91001", admin, admin, "Distributor", "1", "0", 1, 1, 1 },
                new object[] { "91002", "i10-C1", "i10-C1", "Matka", "1", "0", 1, 1, 1 },
                new object[] { "91003", "i10-C2", "i10-C1", "Pobočka", "1", "0", 1, 1, 1 },
                new object[] { "91004", "i10-C3", "i10-C3", "Cizí", "1", "0", 1, 1, 1 });
            Fill(APP_TABLES.eis_contact, "evidioid,extid,surname", new object[] { "91101", "i10-K", "Novák" });
            const string user = "evidioid,extid,function,eis_customerid,eis_contactid";
            Fill(APP_TABLES.eis_user, user,
                new object[] { "91201", "i10-U0", "", 91001, 91101 },
                new object[] { "91202", "i10-U1", "M1", 91002, 91101 },
                new object[] { "91203", "i10-U2", "M2", 91003, 91101 },
                new object[] { "91204", "i10-U3", "M3", 91004, 91101 });
            // Dealer code i10-OZ covers C1 and the admin, and i10-OZ2 covers C3.
            Fill(APP_TABLES.agb_vrndealer, "evidioid,extid,customerextid,kod",
                new object[] { "91301", "i10-D1", "i10-C1", "i10-OZ" },
                new object[] { "91302", "i10-D2", "i10-C3", "i10-OZ2" },
                new object[] { "91303", "i10-D3", admin, "i10-OZ" });

            // omezený OZ: zákazníci jeho dealera, i pobočky přes matku; nikdy distributor sám
            var limited = DB.GetAccountsNonAdmin(DBType.PRIVATE_DATA, OSAccountRightType.OZ_limited, "i10-OZ");
            // C2 is expected through its parent C1, and C3 belongs to the other dealer code. The
            // admin is never listed, even though dealer 91303 names it.
            Assert.Equal(new[] { "i10-C1", "i10-C2" }, limited.Select(a => a.EXTID_eis_customer).OrderBy(x => x));
            var c2 = limited.Single(a => a.EXTID_eis_customer == "i10-C2");
            Assert.Equal(("i10-U2", "M2", "i10-C1"), (c2.EXTID_eis_user, c2.MoneyUserID, c2.EXTID_Customer_Matka));

            // plný OZ: všichni zákazníci kromě distributora
            var full = DB.GetAccountsNonAdmin(DBType.PRIVATE_DATA, OSAccountRightType.OZ_full, "").Select(a => a.EXTID_eis_customer).ToList();
            // Every returned extid must be one of C1, C2 or C3.
            Assert.Subset(full.ToHashSet(), new HashSet<string> { "i10-C1", "i10-C2", "i10-C3" });
            Assert.DoesNotContain(admin, full);

            // uživatel distributora bez funkce (OZ1..OZ9) má omezená práva
            Assert.Equal(OSAccountRightType.OZ_limited, DB.getIsLimitedAdminUser(DBType.PRIVATE_DATA, "i10-U0", out string funkce));
            Assert.Equal("", funkce);

            // jiná práva metoda odmítá
            foreach (var other in new[] { OSAccountRightType.User, OSAccountRightType.Katalog, OSAccountRightType.Admin })
                Assert.Throws<Exception>(() => DB.GetAccountsNonAdmin(DBType.PRIVATE_DATA, other, "i10-OZ"));
        }

        [Fact]
        public void GetProducts_FillsSupportListsFromPodporaRows()
        {
            TestApp.Start();
            // The empty files are named like the values in the rows, so the expected paths are the
            // app data directory combined with those names.
            string dir = SG.OS_Konfigurace.getAppDataDirectory();
            File.WriteAllText(Path.Combine(dir, "i10-img"), "");
            File.WriteAllText(Path.Combine(dir, "i10-pdf"), "");
            const string hlavni = "evidioid,extid,plodina,indikace,pripravek,typaplikace,mesicaplikace,davkovani,poznamka";
            // Rows with plodina "---podpora---" are support rows. O0001 is expected in Obchod with
            // Order 1, and M0002 and M0007 in Media. The Pšenice row is an ordinary usage row and
            // should appear in neither list.
            Fill(APP_TABLES.agb_hlavni, hlavni,
                new object[] { "92001", "i10-H1", "---podpora---", "O0001", "Leták", "i10-pdf", "pdf", "i10-img", "Leták pro prodejnu" },
                new object[] { "92002", "i10-H2", "---podpora---", "M0002", "Video", "", "jpg", "", "Krátké video" },
                new object[] { "92003", "i10-H3", "---podpora---", "M0007", "Banner", "", "jpg", "", "Banner na web" },
                new object[] { "92004", "i10-H4", "Pšenice", "Plevele", "Přípravek", "", "", "1 l/ha", "" });

            // jako po synchronizaci zákazníka: jeho pohyby bodů v PRIVATE (čte je VM_APP_Rewards), PUBLIC připojená k PRIVATE
            SQLiteFunctions.SQLiteValidateTable(DBType.PRIVATE_DATA, SG.ExistujiciTabulky[APP_TABLES.agb_vrnpohyb], 0);
            TestApp.AttachPublic();
            // The four empty collections suffice here; only the effect on the support singleton is
            // checked.
            DB.getProducts(DBType.PRIVATE_DATA, new(), new(), new(), new());

            var support = EvraDor.DI.DI.VM_APP_Support_SINGLETON;
            var obchod = Assert.Single(support.Obchod.Items);
            Assert.Equal(("Leták", "Leták pro prodejnu", 1, FileType.PDF), (obchod.Nadpis, obchod.Popis, obchod.Order, obchod.DATAID_Soubor_format));
            // typaplikace gives the file, davkovani the image, mesicaplikace the format and
            // poznamka the description.
            Assert.Equal((Path.Combine(dir, "i10-img"), Path.Combine(dir, "i10-pdf")), (obchod.DATAID_Obrazek, obchod.DATAID_Soubor));
            // média podle pořadí sestupně
            Assert.Equal(new[] { "Banner", "Video" }, support.Media.Items.Select(i => i.Nadpis));
            Assert.Equal(FileType.JPG, support.Media.Items[0].DATAID_Soubor_format);
        }

        [Fact]
        public void Navigation_StaysOnSplashErrorAndApp_ElseChangesPage()
        {
            var app = EvraDor.DI.DI.VM_APP;
            var item = new VM_NavigationList_Item { TargetPage = ApplicationPage.APP_Support };

            // Each locked page, once current, must stay current after the navigate command.
            foreach (var locked in new[] { ApplicationPage.Splash_INTRO, ApplicationPage.Splash_Verify, ApplicationPage.Splash_LogIn, ApplicationPage.Error, ApplicationPage.APP })
            {
                app.GoToPage(locked);
                item.NavigateCommand.Execute(null);
                Assert.Equal(locked, app.CurrentPage);
            }

            app.GoToPage(ApplicationPage.APP_Sortiment);
            item.NavigateCommand.Execute(null);
            // From an ordinary app page the command does move to the item's target.
            Assert.Equal(ApplicationPage.APP_Support, app.CurrentPage);

            // To* příkazy stránek (VM_APP_base) přecházejí bez omezení
            new VM_APP_Support().ToContactsCommand.Execute(null);
            // A newly constructed page view model still changes the shared app's current page.
            Assert.Equal(ApplicationPage.APP_Contacts, app.CurrentPage);
        }
    }
}
