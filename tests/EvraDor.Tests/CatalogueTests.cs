/*
 * Seeds the public and private test databases once, then checks the category tree, product
 * loading, active-ingredient parameters and filter predicates against that fixed data.
 * FillDatabases runs on the first read of Data.Value, so every test that needs seeded rows reads
 * it first. The helpers R, Category and Product build column-to-value rows, and Fill appends them
 * to a table and writes the table back. LoadProducts repeats the order the product tests rely on:
 * it loads categories first, which yields the category-to-bit map, and only then loads products.
 * One test builds its category nodes in memory and needs no seeded data.
 */
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using OS_LandaTor_Dalteto.Synchronizator;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.CompilerServices;
using Xunit;
using static EvraDor.Synchronizator.Classes.SE;
using DB = OS_LandaTor_Dalteto.Synchronizator.Classes.DB;

namespace EvraDor.Tests
{
    /// <summary>
    /// Sortiment: strom kategorií (DB.getCategoriesOBJ), produkty (DB.getProducts a čtečky, které volá
    /// VM_APP_Sortiment.FillProducts) a filtry podle bitů (G.U.setfilterType / addfilterType).
    /// </summary>
    public class CatalogueTests
    {
        /// <summary>
        /// Lazy&lt;T&gt; with its default thread-safe mode runs FillDatabases at most once, even if
        /// tests run in parallel. If seeding throws, the exception is cached and rethrown to every
        /// later reader. The bool result carries no information.
        /// </summary>
        static readonly Lazy<bool> Data = new Lazy<bool>(FillDatabases);
        /// <summary>
        /// The order here sets evidioid 1..7 in agb_hlavni, and only the first name gets a real
        /// dosage. The ingredient test compares these names, lower-cased, with what the parameter
        /// control lists.
        /// </summary>
        static readonly string[] Ingredients = { "Síra", "Měď", "Glyfosát", "Azoxystrobin", "Deltamethrin", "Mankozeb", "Tebukonazol" };

        /// <summary>Přidá řádky (sloupec → hodnota) do tabulky přes DB.WriteTable.</summary>
        static void Fill(PogTableInfo _pti, Microsoft.Data.Sqlite.SqliteConnection _cn, params Dictionary<string, object>[] _rows)
        {
            // The table info's DataTable is replaced from _cn before any rows are appended.
            // agb_hlavni is filled twice, and each call starts from this read rather than from
            // rows left in memory.
            _pti.DATA.DataTable = DB.ReadTable(_cn, _pti.TableName);
            foreach (var row in _rows)
            {
                // Each key must be an existing column name. An unknown name makes the DataRow
                // indexer throw ArgumentException.
                DataRow dr = _pti.DATA.DataTable.NewRow();
                foreach (var kvp in row)
                    dr[kvp.Key] = kvp.Value;
                // A row without an explicit extid gets one built from the table name and evidioid.
                // For example, eis_category row 910 becomes "eis_category-910". Product rows set
                // extid to "P"+id and skip this step.
                if (!row.ContainsKey("extid"))
                    dr["extid"] = _pti.TableName + "-" + dr["evidioid"]; // extid je v tabulce unikátní
                _pti.DATA.DataTable.Rows.Add(dr);
            }
            // All appended rows go back in one write, after the loop.
            DB.WriteTable(ValidatorMode.DATA, _cn, _pti);
        }

        /// <summary>
        /// Pairs alternate name, value: R("evidioid", "1", "type", 20) gives {evidioid: "1", type:
        /// 20}. An odd argument count throws IndexOutOfRangeException, a name that is not a string
        /// throws InvalidCastException, and a repeated name keeps its last value.
        /// </summary>
        static Dictionary<string, object> R(params object[] _columnsAndValues)
        {
            var row = new Dictionary<string, object>();
            for (int i = 0; i < _columnsAndValues.Length; i += 2)
                row[(string)_columnsAndValues[i]] = _columnsAndValues[i + 1];
            return row;
        }

        /// <summary>
        /// The level goes into the url column and the parent id into parentcategory, with 0 for top
        /// level. The tree test expects eis_warehouseid 0 to hide a category together with its
        /// descendants.
        /// </summary>
        static Dictionary<string, object> Category(int _id, string _name, int _level, int _parent, int _order, int _warehouse) =>
            R("evidioid", _id.ToString(), "name", _name, "nicename", _name, "url", _level, "parentcategory", _parent, "order", _order,
              "description", "", "eis_warehouseid", _warehouse, "eis_companyid", 1);

        /// <summary>
        /// _pouziti is stored in warranty and _vyprodej in recommend; the product test reads them
        /// back as month-use bits and the sale flag. Only product 901 gets "Prep" after the bar in
        /// nicename, which matches the pripravek value of the agb_hlavni rows. Only Alfa is
        /// expected to carry ingredient and usage descriptions.
        /// </summary>
        static Dictionary<string, object> Product(int _id, string _name, int _type, int _warehouse, string _pouziti, int _vyprodej) =>
            R("evidioid", _id.ToString(), "extid", "P" + _id, "vouchernr", "K" + _id, "name", _name, "description", "popis " + _name,
              "package", 10, "pricevatmst", "121.5", "eis_vatcodeid", 1, "eis_companyid", 1, "excerpt", "859" + _id, "int01", _id,
              "nicename", "KK" + _id + "|" + (_id == 901 ? "Prep" : ""), "pricelistextid", "", "shortdescription", "", "warranty", _pouziti, "recommend", _vyprodej,
              "eis_productgroupid", _warehouse, "type", _type, "variants", "");

        /// <summary>
        /// Naplní databáze jako synchronizace: veřejné tabulky do PUBLIC, ceník a pohyby do PRIVATE (kam je u zákazníka
        /// směruje ADMIN_INDIVIDUAL__CLIENT_PRIVATE), a PUBLIC se připojí k PRIVATE (DB.AttachPublicToPrivate).
        /// </summary>
        static bool FillDatabases()
        {
            TestApp.Start();
            var pub = DB.DBSelector(DBType.PUBLIC_DATA);
            var priv = DB.DBSelector(DBType.PRIVATE_DATA);
            // t maps each APP_TABLES value to its table info. Fill swaps the DataTable on these
            // same instances.
            var t = SG.ExistujiciTabulky;

            // Categories 910-912 are top level in warehouse 1. Category 913 is top level in
            // warehouse 0 and has child 923. The chain 910 → 920 → 930 gives the three levels the
            // tree test walks.
            Fill(t[APP_TABLES.eis_category], pub,
                Category(910, "Herbicidy", 1, 0, 1, 1), Category(911, "Výprodej", 1, 0, 2, 1), Category(912, "Akce", 1, 0, 3, 1),
                Category(913, "Skryté", 1, 0, 4, 0), Category(920, "Obilniny", 2, 910, 1, 1), Category(923, "Pod skrytou", 2, 913, 1, 1),
                Category(930, "Pšenice", 3, 920, 1, 1));
            // The product test expects Gama (warehouse 77) and Odměna (type 1) to be left out.
            // Alfa carries the use months "3,4,x" and the sale flag 1.
            Fill(t[APP_TABLES.eis_product], pub,
                Product(901, "Alfa", 0, 0, "3,4,x", 1), Product(902, "Beta", 0, 0, "", 0),
                Product(903, "Gama", 0, 77, "", 0), Product(904, "Odměna", 1, 0, "", 0));
            // Alfa is linked only to the third-level category 930.
            Fill(t[APP_TABLES.eis_product_categories], pub,
                R("evidioid", "1", "eis_productid", 901, "eis_categoryid", 930, "eis_companyid", 1));
            // Beta's type 999 is in the fixture so the bit test can check that an unmapped status
            // type sets nothing.
            Fill(t[APP_TABLES.eis_productstatus], pub,
                R("evidioid", "1", "eis_productid", 901, "type", 20), R("evidioid", "2", "eis_productid", 901, "type", 60),
                R("evidioid", "3", "eis_productid", 902, "type", 40), R("evidioid", "4", "eis_productid", 902, "type", 230),
                R("evidioid", "5", "eis_productid", 902, "type", 999));
            Fill(t[APP_TABLES.eis_vatcode], pub, R("evidioid", "1", "name", "1", "percent", "21"));
            // These seven rows carry the marker plodina "---ucinna-latka---". Because of i == 0,
            // Síra alone gets "80 %" and the others carry "-".
            Fill(t[APP_TABLES.agb_hlavni], pub, Ingredients.Select((latka, i) =>
                R("evidioid", (i + 1).ToString(), "plodina", "---ucinna-latka---", "indikace", latka, "pripravek", "Prep", "davkovani", i == 0 ? "80 %" : "-",
                  "typaplikace", "", "mesicaplikace", "", "poznamka", "")).ToArray());
            // použití přípravku: plodina - indikace - dávkování
            Fill(t[APP_TABLES.agb_hlavni], pub,
                R("evidioid", "8", "plodina", "Pšenice", "indikace", "padlí", "pripravek", "Prep", "davkovani", "1 l/ha", "typaplikace", "", "mesicaplikace", "", "poznamka", ""),
                R("evidioid", "9", "plodina", "", "indikace", "plevele", "pripravek", "Prep", "davkovani", "2 l/ha", "typaplikace", "", "mesicaplikace", "", "poznamka", ""));

            // The price list and point-movement tables are validated against PRIVATE_DATA before
            // Fill writes to them through priv.
            foreach (var table in new[] { APP_TABLES.eis_pricelist, APP_TABLES.agb_vrnpohyb })
                SQLiteFunctions.SQLiteValidateTable(DBType.PRIVATE_DATA, t[table], 0);
            // eis_warehouseid ceníku: 1 cena, 2 akční cena (nejnižší), 3 body
            Fill(t[APP_TABLES.eis_pricelist], priv,
                R("evidioid", "1", "eis_productid", 901, "eis_warehouseid", 1, "pricemst", "100"),
                R("evidioid", "2", "eis_productid", 901, "eis_warehouseid", 2, "pricemst", "85"),
                R("evidioid", "3", "eis_productid", 901, "eis_warehouseid", 2, "pricemst", "80"),
                R("evidioid", "4", "eis_productid", 901, "eis_warehouseid", 3, "pricemst", "7"),
                R("evidioid", "5", "eis_productid", 902, "eis_warehouseid", 1, "pricemst", "50.5"));
            // One point-movement row for customer 901 with typbodu 9. Its pipe-separated id starts
            // with 5|3, the pair the product test expects as Alfa's current and previous season.
            Fill(t[APP_TABLES.agb_vrnpohyb], priv,
                R("evidioid", "1", "id", "5|3|r,1,2,3,4,5,6,7,8,9,10,11,12|r,0|r,0", "zakaznikosobaid", "901", "typbodu", 9));

            // Attaching happens only after both databases are filled. The category test detaches
            // the public database for a moment and calls this again in its finally block.
            TestApp.AttachPublic();
            return true;
        }

        /// <summary>Produkty tak, jak je načte VM_APP_Sortiment (FillCategory, pak FillProducts).</summary>
        static ObservableCollection<VM_eis_product> LoadProducts(out Dictionary<int, int> _IDtoBit)
        {
            // This line seeds the data and discards the value. The discarded second out parameter
            // of getCategoriesOBJ is the id-to-parents map, and getProducts gets an empty bit
            // dictionary.
            _ = Data.Value;
            DI.DI.VM_APP.PRE_Init_APP();
            DB.getCategoriesOBJ(DBType.PRIVATE_DATA, out _IDtoBit, out _);
            return DB.getProducts(DBType.PRIVATE_DATA,
                new Dictionary<int, BitArray>(),
                DB.GetProductStatuses(DBType.PRIVATE_DATA),
                DB.GetProductPrices(DBType.PRIVATE_DATA),
                DB.getPohyby_nastaveniProduktu(DBType.PRIVATE_DATA));
        }

        [Fact]
        public void GetCategoriesOBJ_BuildsThreeLevelTree_BitsAndParents()
        {
            _ = Data.Value;

            var tree = DB.getCategoriesOBJ(DBType.PRIVATE_DATA, out var IDtoBit, out var IDToParents);

            // Other fixtures may add categories, so only entry -1 and the ids from 910 up are
            // compared.
            var mine = tree.Where(c => c.id == -1 || c.id >= 910).ToList();
            Assert.Equal(new[] { -1, 910, 911, 912 }, mine.Select(c => c.id));
            // 911 is expected as the sale class and 912 as the top class, and the next line
            // expects the sale entry to show "SPECIÁLNÍ SLEVY" instead of its stored name.
            Assert.Equal(new[] { typeof(VM_CategoryL1_Reg), typeof(VM_CategoryL1_Reg), typeof(VM_CategoryL1_vyprodej), typeof(VM_CategoryL1_Top) }, mine.Select(c => c.GetType()));
            Assert.Equal("SPECIÁLNÍ SLEVY", mine[2].Name);
            var l2 = Assert.Single(mine[1].Children);
            Assert.Equal(920, l2.id);
            Assert.Same(mine[1], l2.Parent);
            Assert.Equal(930, Assert.Single(l2.Children).id);

            // kategorie skladu 0 a její potomci nejsou ve stromu ani nemají bit
            Assert.False(IDtoBit.ContainsKey(913) || IDtoBit.ContainsKey(923));
            // If the distinct count equals the length, no two visible categories share a bit.
            int[] bits = new[] { 910, 911, 912, 920, 930 }.Select(id => IDtoBit[id]).ToArray();
            Assert.Equal(bits.Length, bits.Distinct().Count());
            Assert.Equal(IDtoBit[911], DI.DI.VM_APP.CategoryVyprodejBit);
            // Parent lists run from the nearest parent to the top: for 930 that is 920, then 910.
            Assert.Equal(new List<int> { 910 }, IDToParents[920]);
            Assert.Equal(new List<int> { 920, 910 }, IDToParents[930]);

            // kategorie, které nelze načíst (veřejná DB odpojená), se zapíšou do logu
            var sortiment = (VM_APP_Sortiment)RuntimeHelpers.GetUninitializedObject(typeof(VM_APP_Sortiment));
            DB.DetachPublicFromPrivate();
            // The finally block reattaches the public database even if the assertion fails, so
            // later tests still find the seeded data.
            try { Assert.Equal(1, TestApp.LoggedDuring("Nelze načíst kategorie: ", () => sortiment.FillCategory(out _))); }
            finally { TestApp.AttachPublic(); }
        }

        /// <summary>Výběr kategorie 3. úrovně v jiné větvi zavře dříve vybranou kategorii 2. úrovně (a její 1. úroveň, je-li jiná).</summary>
        [Fact]
        public void SetSelectedExpanded_Level3InOtherBranch_ClosesOldBranch()
        {
            // There are two branches: l1 (1) holds old (2) and sibling (3), sibling holds l3 (4),
            // and l1Other (5) holds other (6), which holds l3Other (7). Every node starts selected
            // and expanded.
            VM_CategoryList_base L1(int id) => new VM_CategoryL1_Reg { id = id, IsSelected = true, IsExpanded = true };
            VM_CategoryList_base Child(VM_CategoryList_base parent, VM_CategoryList_base child) { parent.AddChild(child); child.IsSelected = child.IsExpanded = true; return child; }
            VM_CategoryList_base l1 = L1(1), l1Other = L1(5);
            VM_CategoryList_base old = Child(l1, new VM_CategoryL2 { id = 2 }), sibling = Child(l1, new VM_CategoryL2 { id = 3 }), other = Child(l1Other, new VM_CategoryL2 { id = 6 });
            VM_CategoryList_base l3 = Child(sibling, new VM_CategoryL3 { id = 4 }), l3Other = Child(other, new VM_CategoryL3 { id = 7 });

            l3.SetSelectedExpanded(old);
            Assert.Equal((false, false, true), (old.IsSelected, old.IsExpanded, l1.IsSelected)); // stejná 1. úroveň zůstává
            // Moving to the other branch closes sibling and also its top level l1, which l3Other
            // does not share.
            l3Other.SetSelectedExpanded(sibling);
            Assert.Equal((false, false, false, true), (sibling.IsSelected, l1.IsSelected, l1.IsExpanded, l3Other.IsSelected));
        }

        /// <summary>Galerie produktu patří jeho kmenové kartě: po změně karty se cesta k obrázku načte znovu.</summary>
        [Fact]
        public void GalleryImagePath_FollowsMasterCard()
        {
            _ = Data.Value;
            // One gallery is registered per master-card id, so a change of ABO_KmenovaKartaID has
            // to switch the returned path.
            DI.DI.VM_APP.ADD_GalleryImagePath(9901, new SortedList<int, VM_image> { [0] = new VM_image { ImagePath = "kk9901.jpg" } });
            DI.DI.VM_APP.ADD_GalleryImagePath(9902, new SortedList<int, VM_image> { [0] = new VM_image { ImagePath = "kk9902.jpg" } });
            var product = new VM_eis_product { ABO_KmenovaKartaID = 9901 };
            Assert.Equal("kk9901.jpg", product.Gallery1ImagePath);
            product.ABO_KmenovaKartaID = 9902;
            Assert.Equal("kk9902.jpg", product.Gallery1ImagePath);
        }

        [Fact]
        public void GetProducts_GivesPricesFlagsWarehouseAndMonthUse()
        {
            var products = LoadProducts(out var IDtoBit);

            // Only the fixture ids 901-904 are compared, because other tests may add products.
            var mine = products.Where(p => p.eis_productid >= 901 && p.eis_productid <= 904).ToList();
            Assert.Equal(new[] { "Alfa", "Beta" }, mine.Select(p => p.Name)); // Gama je jiného skladu, Odměna je odměna
            VM_eis_product alfa = mine[0], beta = mine[1];

            // Alfa has warehouse 1 price 100, warehouse 2 prices 85 and 80, and warehouse 3 value
            // 7. So Price is 80, PriceNoDiscount is 100 and Points is 7.
            Assert.Equal((80m, 100m, 7m), (alfa.Price, alfa.PriceNoDiscount, alfa.Points)); // nejnižší akční cena
            Assert.Equal((50.5m, 50.5m), (beta.Price, beta.PriceNoDiscount));               // bez akce ceníková
            // PriceDPC is expected to match the product row's pricevatmst 121.5, not a price-list
            // value.
            Assert.Equal(121.5m, alfa.PriceDPC);

            // This returns the indices of set bits among the first 64 flags, in ascending order.
            int[] Bits(VM_eis_product p) => Enumerable.Range(0, 64).Where(i => p.ProductFilterFlags[i]).ToArray();
            // 20 → cenová akce (0), 60 → Top 20 (53), výprodej (50), měsíce 3 a 4 (15, 16), doprava zdarma (52, 55)
            Assert.Equal(new[] { 0, 15, 16, 50, 52, 53, 55 }, Bits(alfa));
            // 40 → novinka (4), 230 → bez prodavače (7); neznámý typ 999 nic
            Assert.Equal(new[] { 4, 7, 52, 55 }, Bits(beta));
            Assert.True(alfa.USE_03_Brezen && alfa.USE_04_Duben && !alfa.USE_05_Kveten);

            // Alfa is expected in the sale category through its recommend flag, even though it is
            // linked only to category 930.
            Assert.True(alfa.ProductCategoriesFlags[IDtoBit[911]]); // výprodej i v kategorii výprodej
            Assert.False(beta.ProductCategoriesFlags[IDtoBit[911]]);
            Assert.Equal(LandaTor_Dalteto.G.QuantityZone.unknow, alfa.WarehouseQtyZone); // stav skladu přijde až z hubu
            // (5, 3) matches the first two fields of the agb_vrnpohyb id seeded for customer 901.
            Assert.Equal((5, 3), (alfa.AktualniSezona, alfa.MinulaSezona));
            Assert.Equal("popis Alfa", alfa.getDescription);
        }

        [Fact]
        public void GetProductsTable_CustomerWithoutPointsSettings_ListsProducts()
        {
            _ = Data.Value;
            // FillDatabases does not validate these two private tables, so this test validates
            // them before the query.
            foreach (var table in new[] { APP_TABLES.eis_salesorderlinelocal, APP_TABLES.agb_vrnbodovycenik })
                SQLiteFunctions.SQLiteValidateTable(DBType.PRIVATE_DATA, SG.ExistujiciTabulky[table], 0);
            Assert.False(DB.isAdmin);
            // These preconditions make the account a non-admin customer with no points settings.
            Assert.Empty(DB.ReadTable(DB.DBSelector(DBType.PUBLIC_DATA), "agb_vrnnastaveni").Rows);

            DB.idCustomerMatka = "0";
            DataTable products;
            // idCustomerMatka is set only around the call, and the finally block restores null
            // even if the query throws.
            try { products = DB.getProducts(DBType.PRIVATE_DATA, "", false, "", false, false, false, false, ""); }
            finally { DB.idCustomerMatka = null; }

            // Column 1 is expected to hold vouchernr, which Product sets to "K"+id.
            Assert.Contains(products.Rows.Cast<DataRow>(), r => r[1].ToString() == "K901");
        }

        [Fact]
        public void GetProducts_ListsActiveIngredientsInRowsOfSix()
        {
            var alfa = LoadProducts(out _).Single(p => p.eis_productid == 901);

            var control = DI.DI.VM_APP.Parameter_UcinnaLatka;
            var items = control.Rows.SelectMany(r => r.Items).ToList();
            // Assert.Subset checks that every listed name is one of the seeded ingredients,
            // lower-cased.
            Assert.Subset(items.Select(i => i.Name).ToHashSet(), Ingredients.Select(l => l.ToLowerInvariant()).ToHashSet());
            // Each row holds at most Columns items and all rows but the last are full. With all
            // seven names and six columns, that gives rows of 6 and 1.
            Assert.All(control.Rows, r => Assert.InRange(r.Items.Count, 1, control.Columns)); // po 6 v řádku
            Assert.All(control.Rows.SkipLast(1), r => Assert.Equal(control.Columns, r.Items.Count));
            // The ingredient bits follow directly after twelve slots from UseFlagStartingIndex.
            // The filter test uses UseFlagStartingIndex + 2 for March, so those slots hold the
            // months.
            Assert.Equal(Enumerable.Range(G.U.UseFlagStartingIndex + 12, items.Count), items.Select(i => i.FilterFit));
            Assert.Equal(items.Select(i => i.FilterFit), DI.DI.VM_APP.Paramter_UcinnaLatka_BIT_2_NAME.Keys);
            Assert.Contains("síra - 80 %", alfa.getDescription_UcinnaLatka);
            Assert.Contains("měď", alfa.getDescription_UcinnaLatka);
            // Usage lines are joined with \n. A row with empty plodina reads "indikace -
            // dávkování", and a row with plodina reads "plodina - indikace - dávkování".
            Assert.Equal("plevele - 2 l/ha\nPšenice - padlí - 1 l/ha", alfa.getDescription_PopisPouziti); // řádek na použití
        }

        [Fact]
        public void FilterBits_KeepExactlyTheProductsWithTheBits()
        {
            var products = LoadProducts(out _).Where(p => p.eis_productid >= 901 && p.eis_productid <= 904).ToList();
            // This returns, in list order, the names of the products the predicate accepts.
            string[] Kept(Predicate<object> f) => products.Where(p => f(p)).Select(p => p.Name).ToArray();

            Predicate<object> filter = _ => true;
            // setfilterType replaces the predicate rather than adding to it, so after B04 only
            // Beta passes.
            G.U.setfilterType(true, (int)E.FilterBits.B53_TOP20, ref filter);
            Assert.Equal(new[] { "Alfa" }, Kept(filter));
            G.U.setfilterType(true, (int)E.FilterBits.B04, ref filter);
            Assert.Equal(new[] { "Beta" }, Kept(filter));
            // Switching a bit off with setfilterType brings back an accept-all predicate.
            G.U.setfilterType(false, (int)E.FilterBits.B04, ref filter);
            Assert.Equal(new[] { "Alfa", "Beta" }, Kept(filter));

            // addfilterType přidává podmínku (AND); vypnutý filtr nemění nic
            G.U.setfilterType(true, (int)E.FilterBits.B00_cenova_akce, ref filter);
            G.U.addfilterType(false, (int)E.FilterBits.B04, ref filter);
            Assert.Equal(new[] { "Alfa" }, Kept(filter));
            G.U.addfilterType(true, G.U.UseFlagStartingIndex + 2, ref filter); // březen
            Assert.Equal(new[] { "Alfa" }, Kept(filter));
            // Alfa lacks bit 4, so adding B04 with AND keeps nothing.
            G.U.addfilterType(true, (int)E.FilterBits.B04, ref filter);
            Assert.Empty(Kept(filter));
        }
    }
}
