/*
 * Loads data from the local database into app objects. getSalesOrders turns each eis_salesorder
 * row into an eis_salesorder object: it fills in delivery, status codes, state dates and an
 * optional pre-stock term parsed from the description. getPohyby_nastaveniProduktu maps product
 * ids to movement ids. AnalyseAgbHlavni reads the main data table row by row and sends each row
 * down a branch by its first column. The branches fill the caller's dictionaries and lists in
 * place, queue missing pictures and files on HUB.APP_DOWNLOADER, and put the sorted pre-stock
 * variants on DI.VM_APP.
 */
using EvraDor.DI;
using EvraDor.Models;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using EvraDor.HUB;
using MelriRex.HUB;
using OS_LandaTor_Dalteto.G;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using static EvraDor.Synchronizator.Classes.SE;
using EvraDor.Synchronizator.Classes;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public static partial class DB
    {
        #region DB getters

        /// <summary>
        /// Nacita z databaze objednavky s korektni hodnotou as_eis_salesorderid
        /// </summary>
        /// <returns>GlobalId, Dictionary object</returns>
        public static Dictionary<long, eis_salesorder> getSalesOrders(EvraDor.Synchronizator.Classes.SE.DBType dbType)
        {
            // Keyed by GlobalId, which comes from the evidioid column; Dictionary.Add throws on a
            // repeated key, so evidioid values must be unique across the table.
            Dictionary<long, eis_salesorder> salesOrders = new Dictionary<long, eis_salesorder>();

            var tblName = "eis_salesorder";
            // The query is passed as string pieces. Several source columns are read under other
            // names: evidioid as as_eis_salesorderid, workgroup as as_NEVykryvat, State as the
            // slave status, dateapproved as the slave state date and datepay as the master state
            // date.
            var rows = dbGetDataTable(dbType, new string[] { "SELECT "
       , "", C_eis_salesorder_DateCreated
       , "," + C_eis_salesorder_totalamountvatmst
       , "," + C_eis_salesorder_totalamountmst
       , "," + C_eis_salesorder_Status
       , "," + C_eis_salesorder_VoucherNr
       , "," + C_evidioid, " as ", C_as_eis_salesorderid
       , "," + C_workgroup, " as ", C_as_NEVykryvat
       , "," + C_Del_Name
       , "," + C_Cus_ICO
       , "," + C_Cus_DIC
       , "," + C_Del_Street
       , "," + C_Del_ZipCode
       , "," + C_ID_TermOfDelivery
       , "," + C_Del_City
       , "," + C_eis_salesorder_NoteInt
       , "," + C_State
       , " as ", C_as_slaveStatus
       , "," + C_dateapproved
       , " as ", C_as_slavestatedate
       , "," + C_datepay
       , " as ", C_as_masterstatedate
       , "," + C_type
       , " as ", C_type
       , "," + C_description
       , " as ", C_description
       , "," + C_vouchernrext
       , " as ", C_vouchernrext
       , " FROM ", tblName, " ORDER BY datecreated DESC;" }).Rows;

            foreach (DataRow row in rows)
            {
                // Each row gets a fresh object. The fields below start at fixed defaults, and the
                // later switches may overwrite them.
                eis_salesorder salesOrder = new eis_salesorder();

                // -------------- Delivery information START --------------
                switch (Convert.ToInt32((long)row[C_ID_TermOfDelivery]))
                {
                    // The (long) unboxing cast needs the column to hold a 64-bit integer; DBNull
                    // or any other type throws. Codes other than 2, 3 and 4 leave Delivery at the
                    // value the object was created with.
                    case 2:
                        salesOrder.Delivery = MelriRex.HUB.SalesOrderDelivery.Spedice;
                        break;

                    case 3:
                        salesOrder.Delivery = MelriRex.HUB.SalesOrderDelivery.Landator;
                        break;

                    case 4:
                        salesOrder.Delivery = MelriRex.HUB.SalesOrderDelivery.CustomerOwn;
                        break;

                    default:
                        break;
                }

                // -------------- Date created --------------
                var dateCreated = DateTime.Parse(row[C_eis_salesorder_DateCreated].ToString());

                // -------------- pocitame si celkove castky objednavky --------------

                decimal totalamountvatmst = Read_DECIMAL_from_STRING_SQLITE(row[C_eis_salesorder_totalamountvatmst]);
                // Both amounts go through Read_DECIMAL_from_STRING_SQLITE and are stored further
                // down as TotalAmount (without VAT) and TotalAmountVat.
                decimal totalamountmst = Read_DECIMAL_from_STRING_SQLITE(row[C_eis_salesorder_totalamountmst]);

                // The type column must hold a long for the cast; only the value 1 marks the order
                // as a reward.
                long iOrderType = (long)row[C_type];

                salesOrder.isReward = iOrderType == 1;

                // -------------- OSAPP MASTER STATUSY STAVY OBJEDNAVEK --------------

                int intMASTERstate = Int32.Parse(row[C_eis_salesorder_Status].ToString());
                // DBNull.ToString() returns an empty string, so a missing slave state leaves
                // intSLAVEstate at 0, and the switch below maps that to NONE.
                var stateStr = row[C_as_slaveStatus].ToString();
                int intSLAVEstate = 0;

                if (!object.Equals(stateStr, null) && stateStr.Length > 0)
                {
                    intSLAVEstate = Int32.Parse(stateStr);
                }

                // These values hold unless a later step replaces them. Status is overwritten by
                // the master state switch; the master Vykryti status changes only when Nevykryvat
                // is set.
                salesOrder.Status = EvraDor.E.SalesOrderStatus.MoneyS5_Received;
                salesOrder.Source = EvraDor.E.OrderSource.MoneyS5_Order;
                salesOrder.StavDodani = EvraDor.E.OrderDeliveryState.Vykryto;
                salesOrder.SalesOrderMasterVykrytiStatus = EvraDor.E.SalesOrderMasterVykrytiStatus.OcekavaZpracovani;
                salesOrder.SalesOrderSlaveVykrytiStatus = EvraDor.E.SalesOrderSlaveVykrytiStatus.NONE;
                // The cast needs vouchernrext to hold a string.
                salesOrder.ExtId = (string)row[C_vouchernrext];
                // The workgroup column, read as as_NEVykryvat, must be a long; only 1 sets
                // Nevykryvat.
                salesOrder.Nevykryvat = (long)row[C_as_NEVykryvat] == 1;
                salesOrder.PREDZASOBENI_Typ = EvraDor.E.Sortiment_Terminy.STANDART;

                if (!object.Equals(row[C_description], null))
                {
                    string description = (string)row[C_description];

                    if (!object.Equals(description, null) && description.Length > 0)
                    {
                        // Only the part before the first '|' is examined. Example: "Predzas: P2 ,
                        // <date>|other text" gives the first segment "Predzas: P2 , <date>".
                        var arrLines = description.Split('|');

                        if (arrLines.Count() > 0)
                        {
                            string PREDZASOBENIstr = arrLines[0];

                            // The 8-character prefix is compared after ToLower, so "Predzas:" and
                            // "PREDZAS:" both match; the prefix is then cut off.
                            if (!object.Equals(PREDZASOBENIstr, null) && PREDZASOBENIstr.Length >= 8 && PREDZASOBENIstr.Substring(0, 8).ToLower() == "predzas:")
                            {
                                PREDZASOBENIstr = PREDZASOBENIstr.Substring(8, PREDZASOBENIstr.Length - 8);

                                var arrPredzasobeniLines = PREDZASOBENIstr.Split(',');
                                // At least two comma parts are needed, a term type and a date; any
                                // parts after the second are ignored.
                                if (arrPredzasobeniLines.Count() > 1)
                                {
                                    // muzeme zpracovat
                                    {
                                        bool _success = false;

                                        EvraDor.E.Sortiment_Terminy _sortimentTermin = EvraDor.E.Sortiment_Terminy.STANDART;
                                        // In the example above the remainder splits into " P2 "
                                        // and " <date>". The type trims and lowercases to "p2",
                                        // which selects TERMIN2; any other type leaves _success
                                        // false.
                                        var typStr = arrPredzasobeniLines[0].Trim().ToLower();
                                        var dateStr = arrPredzasobeniLines[1].Trim();

                                        if (typStr == "p1")
                                        {
                                            _success = true;
                                            _sortimentTermin = EvraDor.E.Sortiment_Terminy.TERMIN1;
                                        }
                                        else if (typStr == "p2")
                                        {
                                            _success = true;
                                            _sortimentTermin = EvraDor.E.Sortiment_Terminy.TERMIN2;
                                        }

                                        DateTime dtm = new DateTime();
                                        // The date must match one of these exact forms under
                                        // cs-CZ, with day before month and '.' as separator. A
                                        // two-digit year is accepted only in the d.M.yy form.
                                        string[] formats = { "dd.MM.yyyy", "d.M.yyyy", "d.M.yy" };

                                        if (_success)
                                        {
                                            var CZ_regionINFO = new System.Globalization.CultureInfo("cs-CZ");
                                            if (!DateTime.TryParseExact(dateStr, formats, CZ_regionINFO, System.Globalization.DateTimeStyles.None, out dtm))
                                            {
                                                _success = false;
                                            }
                                        }

                                        // Type and date are applied together or not at all. If
                                        // either fails, PREDZASOBENI_Typ stays STANDART and
                                        // PREDZASOBENI_Splatnost is left untouched.
                                        if (_success)
                                        {
                                            salesOrder.PREDZASOBENI_Typ = _sortimentTermin;
                                            salesOrder.PREDZASOBENI_Splatnost = dtm;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // An order marked not to be fulfilled is set to Vyresena at once, replacing
                // OcekavaZpracovani.
                if (salesOrder.Nevykryvat)
                {
                    salesOrder.SalesOrderMasterVykrytiStatus = EvraDor.E.SalesOrderMasterVykrytiStatus.Vyresena;
                }

                // The evidioid column must be a string holding a number in Int32 range.
                // Convert.ToInt32 throws FormatException for other text and OverflowException for
                // larger values.
                salesOrder.GlobalId = System.Convert.ToInt32((string)row[C_as_eis_salesorderid]);

                switch (intMASTERstate)
                {
                    // Master codes step by ten, from 10 (received) to 50 (deleted).
                    case 10:
                        salesOrder.Status = EvraDor.E.SalesOrderStatus.MoneyS5_Received;
                        break;

                    case 20:
                        salesOrder.Status = EvraDor.E.SalesOrderStatus.MoneyS5_Invoiced;
                        break;

                    case 30:
                        salesOrder.Status = EvraDor.E.SalesOrderStatus.MoneyS5_OnTheWay;
                        break;

                    case 40:
                        salesOrder.Status = EvraDor.E.SalesOrderStatus.MoneyS5_Reward;
                        break;

                    case 50:
                        salesOrder.Status = EvraDor.E.SalesOrderStatus.MoneyS5_Deleted;
                        break;

                    default:
                        // neexistuje takovy SalesOrderStatus
                        System.Diagnostics.Debugger.Break();
                        // The debugger break only has an effect when a debugger is attached.
                        // Status keeps the MoneyS5_Received default set above.
                        break;
                }

                switch (intSLAVEstate)
                {
                    // Only 10, 20 and 30 exist for the slave side. Anything else, including 0 from
                    // an empty column, gives NONE.
                    case 10:
                        salesOrder.SlaveState = EvraDor.E.SalesOrderSlaveStatus.MoneyS5_Received;
                        break;

                    case 20:
                        salesOrder.SlaveState = EvraDor.E.SalesOrderSlaveStatus.MoneyS5_Invoiced;
                        break;

                    case 30:
                        salesOrder.SlaveState = EvraDor.E.SalesOrderSlaveStatus.MoneyS5_OnTheWay;
                        break;

                    default:
                        salesOrder.SlaveState = EvraDor.E.SalesOrderSlaveStatus.NONE;
                        break;
                }

                // datepay is always parsed with the current culture, so it must hold a parseable
                // date. dateapproved is parsed only when a slave state exists, so it may be empty
                // for orders with no slave state.
                salesOrder.MasteStateDate = DateTime.Parse(row[C_as_masterstatedate].ToString());

                if (salesOrder.SlaveState != EvraDor.E.SalesOrderSlaveStatus.NONE)
                {
                    salesOrder.SlaveStateDate = DateTime.Parse(row[C_as_slavestatedate].ToString());
                }

                salesOrder.VoucherNr = row[C_eis_salesorder_VoucherNr].ToString();

                salesOrder.DateCreated = dateCreated;
                salesOrder.TotalAmount = totalamountmst;
                salesOrder.TotalAmountVat = totalamountvatmst;

                // ToString() turns DBNull into an empty string, so these text fields never receive
                // null from the row.
                salesOrder.Name = row[C_Del_Name].ToString();
                salesOrder.Ico = row[C_Cus_ICO].ToString();
                salesOrder.Dic = row[C_Cus_DIC].ToString();
                salesOrder.Street = row[C_Del_Street].ToString();
                salesOrder.Zipcode = row[C_Del_ZipCode].ToString();
                salesOrder.City = row[C_Del_City].ToString();

                // ---------- ---------- ---------- ---------- ---------- ----------

                salesOrders.Add(salesOrder.GlobalId, salesOrder);
            }

            // The query sorts by datecreated descending, but results are returned through a
            // dictionary keyed by GlobalId; callers look up orders by key.
            return salesOrders;
        }

        /// <summary>
        /// Builds a map from product id to movement row id, using only agb_vrnpohyb rows with
        /// typbodu = 9. The result is a fresh dictionary on every path and is never null.
        /// </summary>
        public static Dictionary<int, string> getPohyby_nastaveniProduktu(EvraDor.Synchronizator.Classes.SE.DBType dbType)
        {
            // zakaznikosobaid is read as produktid and becomes the key; the row id is read as
            // produktdata and becomes the value.
            var rowsNSDPRODUKTECH = dbGetDataTable(dbType, new string[] { "SELECT id as produktdata, zakaznikosobaid as produktid  FROM agb_vrnpohyb where  typbodu = 9;" });

            if (rowsNSDPRODUKTECH.Rows.Count > 0)
            {
                Dictionary<int, string> dctNastaveni_PRODUKTdata_VE_POHYBECH = new Dictionary<int, string>();

                foreach (DataRow row in rowsNSDPRODUKTECH.Rows)
                {
                    try
                    {
                        // Both columns must be strings for the casts, and the product id must
                        // parse as an Int32.
                        var produktId = System.Convert.ToInt32((string)row["produktid"]);

                        dctNastaveni_PRODUKTdata_VE_POHYBECH.Add(produktId, (string)row["produktdata"]);
                    }
                    catch (Exception)
                    {
                        // A row that fails to parse, or whose product id is already in the map, is
                        // skipped. The first row for an id wins, and the loop goes on.
                        Debugger.Break();
                    }
                }

                return dctNastaveni_PRODUKTdata_VE_POHYBECH;
            }
            else
            {
                // An empty result still returns a usable empty dictionary.
                return new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Walks the main data table once. Each row is routed by its plodina column to one of five
        /// handlers: active substance, stock card picture, support item, pre-stock variants, or
        /// preparation usage. All passed-in dictionaries and lists are filled in place, and the
        /// pre-stock variant collections on DI.VM_APP are replaced on every call.
        /// </summary>
        private static void AnalyseAgbHlavni(EvraDor.Synchronizator.Classes.SE.DBType dbType
            , Dictionary<string, OSAPP_ABO_Pripravek> ABO_PripravkyDATA
            , Dictionary<string, OSAPP_ABO_KmenovaKarta> ABO_KmenovaKartaDATA
            , Dictionary<string, string> dctAllTypyAplikace_SLUG_2_NAME
            , Dictionary<string, string> dctAllUcinnaLatka_SLUG_2_NAME
            , List<VM_SupportItem> Media
            , List<VM_SupportItem> Obchod
            )
        {
            // Column roles change per branch. For example, indikace holds a picture id in the
            // picture branch and an "M0003"-style code in the support branch.
            var dtIT = GetHlavni(dbType);

            int index = 0;

            var dtmTerminsP1 = new List<VM_Predzasobeni_Termin>();
            var dtmTerminsP2 = new List<VM_Predzasobeni_Termin>();

            foreach (DataRow row in dtIT.Rows)
            {
                index++;

                var RadekPlodina = row["plodina"].ToString().Trim();
                var RadekIndikace = row["indikace"].ToString().Trim();
                var RadekNazev = row["pripravek"].ToString().Trim();
                var RadekDavkovani = row["davkovani"].ToString().Trim();
                var RadekNaVymer = row["typaplikace"].ToString().Trim();
                var RadekPoznamka = row["poznamka"].ToString().Trim();
                var RadekMesicAplikace = row["mesicaplikace"].ToString().Trim();

                // Every row registers its pripravek name before branching, including picture,
                // support and variant rows. IDs count up from the dictionary's current size, so a
                // dictionary that starts empty gives 1, 2, 3 in first-seen order.
                if (!ABO_PripravkyDATA.ContainsKey(RadekNazev))
                {
                    OSAPP_ABO_Pripravek novyPripravek = new OSAPP_ABO_Pripravek
                    {
                        ID = ABO_PripravkyDATA.Count() + 1,
                    };
                    ABO_PripravkyDATA.Add(RadekNazev, novyPripravek);
                }

                // ZACINAME ANALYZU TYPU ZAZNAMU
                if (RadekPlodina == csUcinnaLatka)
                {
                    // The slug is the key. The first name seen for a slug is kept, and later
                    // spellings with the same slug are ignored.
                    var LatkaSLUG = GU.GenerateSlug(RadekIndikace.Trim());
                    var LatkaNAME = RadekIndikace.ToLowerInvariant().Trim();

                    if (!dctAllUcinnaLatka_SLUG_2_NAME.ContainsKey(LatkaSLUG))
                    {
                        dctAllUcinnaLatka_SLUG_2_NAME.Add(LatkaSLUG, LatkaNAME);
                    }

                    if (RadekDavkovani == "-")
                    {
                        RadekDavkovani = "";
                    }

                    // A "-" dosage is stored as empty text. Add throws if the same substance slug
                    // appears twice for one preparation, and nothing here catches it.
                    ABO_PripravkyDATA[RadekNazev].UcinneLatky.Add(LatkaSLUG, RadekDavkovani);
                }
                else
                {
                    int dctAdded = 0;

                    if (RadekPlodina == csfotkysouboru)
                    {
                        // In picture rows, pripravek names the stock card, indikace holds the
                        // picture id, and davkovani holds the picture's index.
                        string sKmenovaKarta = RadekNazev;
                        string giudID = RadekIndikace;

                        dctAdded++;

                        try
                        {
                            // A non-numeric index throws here; the catch below skips the row.
                            int SRovina = System.Convert.ToInt32(RadekDavkovani);

                            if (RadekIndikace.Trim().Length > 0)
                            {
                                EvraDor.G.U.DATA_ID_TO_FilePath(EvraDor.E.ObjectType.Obrazek_KMEN_KARTA, giudID, out bool _success_picture, out string _picture_path);

                                VM_image imgDTM = new VM_image { ImagePath = _picture_path };

                                // The picture is not available locally, so a download is queued
                                // with imgDTM as its target. An empty id queues nothing.
                                if (!_success_picture)
                                {
                                    bool allowRequest = true;

                                    if (object.Equals(giudID, null))
                                    {
                                        allowRequest = false;
                                    }

                                    if (giudID.Length == 0)
                                    {
                                        allowRequest = false;
                                    }

                                    if (allowRequest)
                                    {
                                        EvraDor.HUB.HUB.APP_DOWNLOADER.AddRequest(giudID, EvraDor.E.ObjectType.Obrazek_KMEN_KARTA, imgDTM);
                                    }
                                }

                                // The stock card is created on first sight with the next ID,
                                // counted from the dictionary's current size.
                                if (!ABO_KmenovaKartaDATA.ContainsKey(sKmenovaKarta))
                                {
                                    ABO_KmenovaKartaDATA.Add(sKmenovaKarta, new OSAPP_ABO_KmenovaKarta { ID = ABO_KmenovaKartaDATA.Count() + 1, agb_vyrobky__KmenovaKarta = sKmenovaKarta });
                                }

                                // The first picture for each index wins; later rows with the same
                                // index are ignored.
                                if (!ABO_KmenovaKartaDATA[sKmenovaKarta].KmenovaKarta_Obrazky.ContainsKey(SRovina))
                                {
                                    ABO_KmenovaKartaDATA[sKmenovaKarta].KmenovaKarta_Obrazky.Add(SRovina, imgDTM);
                                }
                            }

                            // Picture rows end here, whether or not an id was present, so they
                            // never reach the usage branch.
                            continue;
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    if (RadekPlodina == cspodpora)
                    {
                        try
                        {
                            string sNadpis = RadekNazev;

                            // indikace needs at least five characters. The first letter picks the
                            // list: "M0003" goes to Media with order 3, and "X0012" goes to Obchod
                            // with order 12. A shorter code throws in Substring, and the catch
                            // skips the row.
                            bool isMedia = RadekIndikace.Substring(0, 1) == "M";
                            int order = System.Convert.ToInt32(RadekIndikace.Substring(1, 4));
                            string obrazkyGuid = RadekDavkovani;
                            string souboryGuid = RadekNaVymer;
                            EvraDor.E.FileType suborType = EvraDor.E.FileType.PDF;
                            // pdf, jpg and jpeg are recognised with or without the dot. Any other
                            // value keeps the PDF default.
                            if (RadekMesicAplikace.ToLower() == ".pdf" || RadekMesicAplikace.ToLower() == "pdf")
                            {
                                suborType = EvraDor.E.FileType.PDF;
                            }
                            else if (RadekMesicAplikace.ToLower() == ".jpg" || RadekMesicAplikace.ToLower() == "jpg" || RadekMesicAplikace.ToLower() == ".jpeg" || RadekMesicAplikace.ToLower() == "jpeg")
                            {
                                suborType = EvraDor.E.FileType.JPG;
                            }

                            // The picture id comes from davkovani and the file id from
                            // typaplikace; each is resolved to a local path on its own.
                            EvraDor.G.U.DATA_ID_TO_FilePath(EvraDor.E.ObjectType.PodporaObrazek, obrazkyGuid, out bool _success_picture, out string _picture_path);
                            EvraDor.G.U.DATA_ID_TO_FilePath(EvraDor.E.ObjectType.PodporaSoubor, souboryGuid, out bool _success_file, out string _file_path);

                            if (RadekIndikace.Trim().Length > 0)
                            {
                                VM_SupportItem SupportItem = new VM_SupportItem { Order = order, Popis = RadekPoznamka, Nadpis = sNadpis, DATAID_Obrazek = _picture_path, DATAID_Soubor = _file_path, DATAID_Soubor_format = suborType };

                                if (!_success_picture)
                                {
                                    // Each missing part is queued for download with the support
                                    // item as its target, so the item can be created before its
                                    // files are available.
                                    EvraDor.HUB.HUB.APP_DOWNLOADER.AddRequest(obrazkyGuid, EvraDor.E.ObjectType.PodporaObrazek, SupportItem);
                                }

                                if (!_success_file)
                                {
                                    EvraDor.HUB.HUB.APP_DOWNLOADER.AddRequest(souboryGuid, EvraDor.E.ObjectType.PodporaSoubor, SupportItem);
                                }

                                // The item goes into exactly one of the two caller lists.
                                if (isMedia)
                                {
                                    Media.Add(SupportItem);
                                }
                                else
                                {
                                    Obchod.Add(SupportItem);
                                }
                            }

                            continue;
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    if (RadekPlodina == cspredzasobeni_varianty)
                    {
                        // The minimum pre-stock value comes from typaplikace and is not inside a
                        // try. A non-numeric value throws out of the method.
                        EvraDor.DI.DI.VM_APP.PREDZASOBENI_MinimalniHodnotaBezDPH = System.Convert.ToInt32(RadekNaVymer);

                        var arr = RadekPoznamka.Split('|');

                        foreach (var variant in arr)
                        {
                            var dataST = variant.Split(';');

                            // Each '|' variant needs at least four ';' fields: type, due date,
                            // discount, bonuses. Shorter variants are skipped.
                            if (dataST.Count() >= 4)
                            {
                                EvraDor.E.Sortiment_Terminy SORT_TYPE = EvraDor.E.Sortiment_Terminy.TERMIN1;

                                // Unlike the description parsing in getSalesOrders, the type here
                                // must be exactly "P1" or "P2". Any other code is skipped by the
                                // continue.
                                if (dataST[0] == "P1")
                                {
                                    SORT_TYPE = EvraDor.E.Sortiment_Terminy.TERMIN1;
                                }
                                else if (dataST[0] == "P2")
                                {
                                    SORT_TYPE = EvraDor.E.Sortiment_Terminy.TERMIN2;
                                }
                                else
                                {
                                    continue;
                                }

                                var dtm = G.GU.string_brarovel__2__DateTime(dataST[1]);
                                // A decimal comma is turned into a point before the invariant
                                // parse, so "5,5" and "5.5" both give 5.5.
                                var sleva = System.Convert.ToDecimal(dataST[2].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                                var bonify = dataST[3];

                                VM_Predzasobeni_Termin termin = new VM_Predzasobeni_Termin { SlecialniBonusy = bonify, Sleva = sleva, Splatnost = dtm };

                                if (SORT_TYPE == EvraDor.E.Sortiment_Terminy.TERMIN1)
                                {
                                    dtmTerminsP1.Add(termin);
                                }
                                else if (SORT_TYPE == EvraDor.E.Sortiment_Terminy.TERMIN2)
                                {
                                    dtmTerminsP2.Add(termin);
                                }
                            }
                        }
                    }
                    else
                    // ZACINAME SBIRAT #USING* PRO DANE PRIPRAVKY
                    {
                        //Druh plodiny                      Pěstitelský problém     Nazev pripravku   Davkovani       Typaplikace*

                        if ((RadekPlodina.Length > 0 || RadekIndikace.Length > 0 || RadekDavkovani.Length > 0 || RadekPoznamka.Length > 0))
                        {
                            // A usage entry is recorded only when at least one of its four text
                            // columns is non-empty.
                            PouzitiPripravku novePouziti = new PouzitiPripravku();
                            novePouziti.Plodina = RadekPlodina;
                            novePouziti.Indikace = RadekIndikace;
                            novePouziti.Davkovani = RadekDavkovani;
                            novePouziti.Poznamka = RadekPoznamka;

                            // The key is "plodina|indikace". The first row for a crop and problem
                            // pair wins, and later duplicates are ignored.
                            if (!ABO_PripravkyDATA[RadekNazev].Pouziti.ContainsKey(novePouziti.Plodina + "|" + RadekIndikace))
                            {
                                ABO_PripravkyDATA[RadekNazev].Pouziti[novePouziti.Plodina + "|" + RadekIndikace] = novePouziti;
                            }
                        }

                        // The comma-separated types are slugged. Empty slugs are dropped, repeats
                        // within one row are collected once, and the first name seen for a slug is
                        // kept globally.
                        var arrTypAplikace = RadekNaVymer.Split(',');
                        List<string> typyKmenovaKarta = new List<string>();

                        foreach (var cistySLUG in arrTypAplikace)
                        {
                            var TypAplikaceSLUG = GU.GenerateSlug(cistySLUG.Trim());
                            var TypAplikaceNAME = cistySLUG.ToLowerInvariant().Trim();

                            if (TypAplikaceSLUG.Length > 0)
                            {
                                if (!dctAllTypyAplikace_SLUG_2_NAME.ContainsKey(TypAplikaceSLUG))
                                {
                                    dctAllTypyAplikace_SLUG_2_NAME.Add(TypAplikaceSLUG, TypAplikaceNAME);
                                }

                                if (!typyKmenovaKarta.Contains(TypAplikaceSLUG))
                                {
                                    typyKmenovaKarta.Add(TypAplikaceSLUG);
                                }
                            }
                        }

                        if (object.Equals(ABO_PripravkyDATA[RadekNazev].TypAplikace, null))
                        {
                            ABO_PripravkyDATA[RadekNazev].TypAplikace = new List<string>();
                        }

                        // This replaces the list rather than merging into it, so the last usage
                        // row for a preparation decides its application types.
                        ABO_PripravkyDATA[RadekNazev].TypAplikace = typyKmenovaKarta;
                    }
                }
            }

            // zde setridime data a pridame je v datumu splatnosti od nejblizsiho data
            dtmTerminsP1 = dtmTerminsP1.OrderBy(x => x.Splatnost).ToList();
            // Variants are sorted by ascending due date, so index 0 holds the nearest due date.
            dtmTerminsP2 = dtmTerminsP2.OrderBy(x => x.Splatnost).ToList();
            // Both collections are replaced on every call; a table with no variant rows leaves
            // them empty.
            EvraDor.DI.DI.VM_APP.PredzasobeniVariantyP1 = new System.Collections.ObjectModel.ObservableCollection<VM_Predzasobeni_Termin>(dtmTerminsP1);
            EvraDor.DI.DI.VM_APP.PredzasobeniVariantyP2 = new System.Collections.ObjectModel.ObservableCollection<VM_Predzasobeni_Termin>(dtmTerminsP2);
            if (EvraDor.DI.DI.VM_APP.PredzasobeniVariantyP1.Count > 0)
            {
                // The nearest term is selected by default. When a list is empty, its selection is
                // left as it was.
                EvraDor.DI.DI.VM_APP.SelectedPredzasobeniTerminP1 = EvraDor.DI.DI.VM_APP.PredzasobeniVariantyP1[0];
            }
            if (EvraDor.DI.DI.VM_APP.PredzasobeniVariantyP2.Count > 0)
            {
                EvraDor.DI.DI.VM_APP.SelectedPredzasobeniTerminP2 = EvraDor.DI.DI.VM_APP.PredzasobeniVariantyP2[0];
            }
        }

        #endregion DB getters
    }
}
