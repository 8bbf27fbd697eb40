/*
 * Reads sales order lines from the central database and works out a delivery state for each line
 * and a fulfilment state for its order. getAllSalesOrderLinesAll first loads the local "solved"
 * markers through the EF context and prunes old ones. It then reads every line row and drops lines
 * whose order is not in the supplied dictionary. Each remaining line is classified from its
 * order's flags, status, age window and solved marker, and the method writes status fields onto
 * those order objects along the way. SlaveDeliveryStatus refines this for orders with a slave
 * state; getSalesOrderLinesInfo returns one order's lines as string maps, and getIgnoreProxy reads
 * a single flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using EvraDor;
using EvraDor.Data;
using EvraDor.DI;
using EvraDor.E;
using EvraDor.Properties;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    /// <summary>
    /// Trida zodpovedna za vsechny prikazy a operace s databazi centralniho systemu
    /// </summary>
    public static partial class DB
    {
        /// <summary>
        /// Builds the line collection for every order in _MoneyOrders and sets order-level statuses
        /// on those same order objects as a side effect. Lines are handled in row order, so a later
        /// line can overwrite an order status set by an earlier one.
        /// </summary>
        public static ObservableCollection<eis_salesorderline> getAllSalesOrderLinesAll(SE.DBType dbType,
            Dictionary<long, eis_salesorder> _MoneyOrders)
        {
            try
            {
                // Maps line ID to the user's recorded resolution; it is consulted only for recent
                // orders and in SlaveDeliveryStatus.
                var solvedLines = new Dictionary<long, SolvedAs>();
                using (var context = new ApplicationDBContext())
                {
                    var localSolved = context.LocalOrderLinesSolved.ToList();
                    bool removed = false;
                    foreach (var solved in localSolved)
                    {
                        // A duplicate line ID among the local markers makes Add throw, and the
                        // outer catch rethrows it. Markers that are pruned below are still added
                        // here, so they still count for this run.
                        solvedLines.Add(solved.ID_eis_salesorderline, solved.SolvedAs);
                        // Markers resolved more than 24 days ago are deleted; for example, one
                        // solved 30 days ago is removed, while one solved 20 days ago stays.
                        if (solved.SolvedAt < DateTime.Now.AddDays(-24))
                        {
                            removed = true;
                            context.Remove(solved);
                        }
                    }

                    // SaveChanges runs only when at least one marker was removed, which avoids a
                    // write on every call.
                    if (removed)
                    {
                        context.SaveChanges();
                    }
                }

                string lineTable = "eis_salesorderline";
                // There is no WHERE clause, so every line in the table is read. The weight, text01
                // and deliverystate columns are aliased so they can be read as delivered quantity,
                // the packed "date|rate" text, and the re-fulfil flag.
                var dt = dbGetDataTable(
                    dbType,
                    "SELECT l." + C_eis_salesorderlineQuantity + ", l." + C_eis_productid +
                    ", l.eis_unitid,l.unitpricemst,l." + edbi(dbcnProd_DPC) + ",l." + edbi("order") + " ,",
                    " l.pricemst,l.productname,l.productdescription",
                    ", l.", C_eis_salesorderid,
                    ", l.", C_eis_salesorderlineid,
                    ", l.", C_weight, " as ", C_as_Dodano,
                    ", l.", C_text01, " as ", C_as_Data,
                    ", l.", C_deliverystate, " as ", C_as_Dovykryvat,
                    ", l.", C_extid, " as ", C_extid,
                    " FROM ", lineTable, " l ",
                    " left outer join eis_product p on l.eis_productid = p.evidioid",
                    ";");

                // Age windows for regular and pre-stock orders are truncated to midnight. With 30
                // days configured and a current time of 15:00, any order time on the day 30 days
                // back falls inside the window.
                var recentDate = DateTime.Now.AddDays(-G.C.HistorieNevykrytehoZbozi_TYP_BEZNA_OBJEDNAVKA_pocetDni).Date;
                var preStockDate = DateTime.Now.AddDays(-G.C.HistorieNevykrytehoZbozi_TYP_PREDZASOBENI_pocetDni).Date;

                var lines = new ObservableCollection<eis_salesorderline>();
                foreach (DataRow row in dt.Rows)
                {
                    var o_line = new eis_salesorderline();
                    o_line.UnitPrice = Read_DECIMAL_from_STRING_SQLITE(row["unitpricemst"]);
                    o_line.TotalPriceVat = Read_DECIMAL_from_STRING_SQLITE(row[dbcnProd_DPC]);
                    o_line.Order = Convert.ToInt32(Read_DECIMAL_from_STRING_SQLITE(row["order"]));

                    // text01 holds "date|rate". A DBNull value makes the string cast throw, and an
                    // empty first part leaves DodanoDovykryti at its default. DateTime.Parse uses
                    // the current culture.
                    string[] data = ((string)row[C_as_Data]).Split('|');
                    if (data[0].Length > 0)
                    {
                        o_line.DodanoDovykryti = DateTime.Parse(data[0]);
                    }

                    // The rate is read only when its text is at least two characters long. It is
                    // stored in tenths: "21,5" becomes 21.5, times 10 gives 215; "21" gives 210;
                    // and the int cast truncates, so 21.55 gives 215. Text that cannot be parsed
                    // falls back to G.C.iDPHNaDesetiny.
                    if (data.Length > 1 && data[1].Length > 1)
                    {
                        try
                        {
                            decimal rate = decimal.Parse(data[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture) * 10;
                            o_line.SazbaDesetiny = (int)rate;
                        }
                        catch
                        {
                            o_line.SazbaDesetiny = G.C.iDPHNaDesetiny;
                        }
                    }

                    // The values above are parsed before this check, so malformed prices or dates
                    // throw even for lines that are then skipped.
                    o_line.ID_eis_salesorder = Convert.ToInt32(row[C_eis_salesorderid]);
                    // Lines whose order is missing from the dictionary are dropped and never added
                    // to the result.
                    if (!_MoneyOrders.ContainsKey(o_line.ID_eis_salesorder))
                    {
                        continue;
                    }

                    var order = _MoneyOrders[o_line.ID_eis_salesorder];
                    // An order marked Nevykryvat overrides the row's own re-fulfil flag.
                    if (order.Nevykryvat)
                    {
                        o_line.isDovykryvat = false;
                    }
                    else
                    {
                        // The line is marked for re-fulfilment only when the deliverystate column
                        // equals 1.
                        o_line.isDovykryvat = Convert.ToInt32(row[C_as_Dovykryvat]) == 1;
                    }

                    // Resets the slave fulfilment status for orders with no slave state or only
                    // MoneyS5_Received. Other slave states keep their value for
                    // SlaveDeliveryStatus. Repeating this for each line of the same order gives
                    // the same result.
                    switch (order.SlaveState)
                    {
                        case SalesOrderSlaveStatus.NONE:
                            if (order.SalesOrderSlaveVykrytiStatus != SalesOrderSlaveVykrytiStatus.NONE)
                            {
                                order.SalesOrderSlaveVykrytiStatus = SalesOrderSlaveVykrytiStatus.NONE;
                            }
                            break;
                        case SalesOrderSlaveStatus.MoneyS5_Received:
                            if (order.SalesOrderSlaveVykrytiStatus != SalesOrderSlaveVykrytiStatus.OcekavaZpracovani)
                            {
                                order.SalesOrderSlaveVykrytiStatus = SalesOrderSlaveVykrytiStatus.OcekavaZpracovani;
                            }
                            break;
                    }

                    // This unboxing cast requires the column to come back as a boxed Int64; any
                    // other type throws InvalidCastException.
                    o_line.ID_eis_salesorderline = (long)row[C_eis_salesorderlineid];
                    o_line.Name = (string)row[C_ProductName];
                    // Convert.ToInt32 on a decimal rounds to nearest with ties to even, so a
                    // quantity of 2.5 becomes 2 and 3.5 becomes 4.
                    o_line.Quantity = Convert.ToInt32(Read_DECIMAL_from_STRING_SQLITE(row[C_eis_salesorderlineQuantity]));
                    o_line.Kod = (string)row[C_ProductDescription];
                    o_line.Dodano = Convert.ToInt32(Read_DECIMAL_from_STRING_SQLITE(row[C_as_Dodano]));

                    // There are three branches: orders marked not to be fulfilled, reward orders,
                    // and regular orders. Only the regular branch uses the age windows, the solved
                    // markers and the slave refinement.
                    if (order.Nevykryvat)
                    {
                        order.SalesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.Vyresena;
                        // When delivery is short, Vlozit is not assigned and keeps its default.
                        if (o_line.Dodano == o_line.Quantity)
                        {
                            o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.VykrytaPlne;
                            o_line.StavDodani = OrderLineDeliveryState.Vykryto;
                            o_line.Vlozit = 0;
                        }
                        else
                        {
                            o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.Vyresena;
                            o_line.StavDodani = OrderLineDeliveryState.Nevykryto_OK;
                        }
                    }
                    else if (order.Status == SalesOrderStatus.MoneyS5_Reward || order.isReward)
                    {
                        // Reward lines never need anything added. The order state depends on
                        // whether the status is MoneyS5_Reward or only the isReward flag is set,
                        // and the status check wins if both hold.
                        o_line.StavDodani = OrderLineDeliveryState.Vykryto;
                        o_line.Vlozit = 0;
                        if (order.Status == SalesOrderStatus.MoneyS5_Reward)
                        {
                            o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.OcekavaZpracovani;
                            order.SalesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.OcekavaZpracovani;
                        }
                        else if (order.isReward)
                        {
                            o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.VykrytaPlne;
                            order.SalesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.VykrytaNapoprve;
                        }
                    }
                    else
                    {
                        // The external ID is kept only for lines that are neither marked for
                        // re-fulfilment nor fully delivered.
                        if (!o_line.isDovykryvat && o_line.Dodano != o_line.Quantity)
                        {
                            o_line.EXTID_PolozkaObjednavkyPrijateID = (string)row[C_extid];
                        }

                        // An order counts as pre-stock whenever PREDZASOBENI_Typ differs from its
                        // default. That choice decides which age window applies to MasteStateDate.
                        bool isPreStock = order.PREDZASOBENI_Typ != default;
                        if ((!isPreStock && order.MasteStateDate >= recentDate) ||
                            (isPreStock && order.MasteStateDate >= preStockDate))
                        {
                            // Any status listed below means the order is still in transit or
                            // waiting to be processed. Every other status counts as processed.
                            bool processed = true;
                            switch (order.Status)
                            {
                                case SalesOrderStatus.Saved:
                                case SalesOrderStatus.Send:
                                case SalesOrderStatus.TRANSPORT_HUB_OK:
                                case SalesOrderStatus.AwaitingErrorResolving:
                                case SalesOrderStatus.AwaitingDone:
                                case SalesOrderStatus.TRANSPORT_SERVER_RAW_OK:
                                case SalesOrderStatus.TRANSPORT_SERVER_RECEIVED_OK:
                                case SalesOrderStatus.TRANSPORT_SERVER_IMPORT_OK:
                                case SalesOrderStatus.Reward:
                                case SalesOrderStatus.MoneyS5_Received:
                                case SalesOrderStatus.MoneyS5_Reward:
                                case SalesOrderStatus.Error_NoRows:
                                    processed = false;
                                    break;
                            }

                            if (!processed)
                            {
                                order.SalesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.OcekavaZpracovani;
                                o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.OcekavaZpracovani;
                                order.StavDodani = OrderDeliveryState.Objednano;
                                o_line.StavDodani = OrderLineDeliveryState.Objednano;
                                // Vlozit is the outstanding amount; for example, 10 ordered and 4
                                // delivered gives 6.
                                o_line.Vlozit = o_line.Quantity - o_line.Dodano;
                            }
                            else if (o_line.Dodano == o_line.Quantity)
                            {
                                o_line.StavDodani = OrderLineDeliveryState.Vykryto;
                                o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.VykrytaPlne;
                                o_line.Vlozit = 0;
                                // Only an order still awaiting processing is promoted: to
                                // VykrytaNapoprve when it has no slave state, otherwise to
                                // Vyresena. This keeps a CastecneVykryta set by an earlier line of
                                // the same order.
                                if (order.SalesOrderMasterVykrytiStatus == SalesOrderMasterVykrytiStatus.OcekavaZpracovani)
                                {
                                    order.SalesOrderMasterVykrytiStatus = order.SlaveState == SalesOrderSlaveStatus.NONE
                                        ? SalesOrderMasterVykrytiStatus.VykrytaNapoprve
                                        : SalesOrderMasterVykrytiStatus.Vyresena;
                                }
                            }
                            else if (solvedLines.ContainsKey(o_line.ID_eis_salesorderline))
                            {
                                // A recorded resolution replaces the catalogue check. Dovykryt
                                // forces re-fulfilment of the remainder; Neresit and
                                // PridanoDoKosiku mark the line resolved with nothing to add. Any
                                // other value leaves the line's states unset.
                                var solvedAs = solvedLines[o_line.ID_eis_salesorderline];
                                if (solvedAs == SolvedAs.Dovykryt)
                                {
                                    o_line.StavDodani = OrderLineDeliveryState.Nevykryto;
                                    o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.OcekavaZpracovani;
                                    o_line.isDovykryvat = true;
                                    o_line.Vlozit = o_line.Quantity - o_line.Dodano;
                                }
                                else if (solvedAs == SolvedAs.Neresit || solvedAs == SolvedAs.PridanoDoKosiku)
                                {
                                    o_line.StavDodani = OrderLineDeliveryState.Nevykryto_OK;
                                    o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.Vyresena;
                                    o_line.Vlozit = 0;
                                }
                            }
                            else
                            {
                                // The product is looked up by VoucherNr against the line's Kod,
                                // using a linear search over the loaded products for each short
                                // line.
                                var product = DI.VM_APP.AllProducts.FirstOrDefault(VM_product =>
                                    VM_product.VoucherNr == o_line.Kod);
                                order.StavDodani = OrderDeliveryState.Nevykryto;
                                if (product == null)
                                {
                                    o_line.StavDodani = OrderLineDeliveryState.Nevykryto_Nedostupne;
                                    o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.NeniVSortimentu;
                                    // After this step the order is always CastecneVykryta, because
                                    // the condition only skips an assignment that would change
                                    // nothing.
                                    if (order.SalesOrderMasterVykrytiStatus != SalesOrderMasterVykrytiStatus.CastecneVykryta)
                                    {
                                        order.SalesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.CastecneVykryta;
                                    }
                                    order.StavDodani = OrderDeliveryState.Nevykryto;
                                    o_line.Vlozit = o_line.Quantity - o_line.Dodano;
                                }
                                else
                                {
                                    o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.CastecneVykryta;
                                    order.StavDodani = OrderDeliveryState.Nevykryto;
                                    o_line.StavDodani = OrderLineDeliveryState.Nevykryto;
                                    o_line.Vlozit = o_line.Quantity - o_line.Dodano;
                                    // Only lines not marked for re-fulfilment move the order to
                                    // CastecneVykryta, and only from the three listed states. Any
                                    // other state is kept.
                                    if (!o_line.isDovykryvat)
                                    {
                                        switch (order.SalesOrderMasterVykrytiStatus)
                                        {
                                            case SalesOrderMasterVykrytiStatus.OcekavaZpracovani:
                                            case SalesOrderMasterVykrytiStatus.Vyresena:
                                            case SalesOrderMasterVykrytiStatus.VykrytaNapoprve:
                                                order.SalesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.CastecneVykryta;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (o_line.Dodano == o_line.Quantity)
                        {
                            // An order outside its age window that was fully delivered is promoted
                            // in the same way as a processed recent order.
                            o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.VykrytaPlne;
                            o_line.StavDodani = OrderLineDeliveryState.Vykryto;
                            o_line.Vlozit = 0;
                            if (order.SalesOrderMasterVykrytiStatus == SalesOrderMasterVykrytiStatus.OcekavaZpracovani)
                            {
                                order.SalesOrderMasterVykrytiStatus = order.SlaveState == SalesOrderSlaveStatus.NONE
                                    ? SalesOrderMasterVykrytiStatus.VykrytaNapoprve
                                    : SalesOrderMasterVykrytiStatus.Vyresena;
                            }
                        }
                        else
                        {
                            // A short line outside the age window counts as resolved. This sets
                            // the order to Vyresena unconditionally, replacing whatever earlier
                            // lines of that order had set.
                            order.SalesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.Vyresena;
                            o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.Vyresena;
                            o_line.StavDodani = OrderLineDeliveryState.Nevykryto_OK;
                        }

                        // Slave refinement runs last, so it can override the line's Vlozit and
                        // states set above.
                        if (order.SlaveState != SalesOrderSlaveStatus.NONE)
                        {
                            SlaveDeliveryStatus(order, o_line, solvedLines);
                        }
                    }

                    lines.Add(o_line);
                }

                return lines;
            }
            catch (Exception ex)
            {
                // Debugger.Break pauses an attached debugger, and the bare throw then rethrows the
                // exception with its original stack trace.
                Debugger.Break();
                throw;
            }
        }

        /// <summary>
        /// Adjusts the slave fulfilment status of the order and, for lines marked for
        /// re-fulfilment, the line's outstanding quantity. It is called only for orders whose slave
        /// state is not NONE.
        /// </summary>
        private static void SlaveDeliveryStatus(
            eis_salesorder o_header,
            eis_salesorderline o_line, 
            Dictionary<long, SolvedAs> _Lines)
        {
            // The slave status is initialised from the slave state only while it is still NONE.
            // Received maps to awaiting processing, and Invoiced or OnTheWay map to resolved.
            if (o_header.SalesOrderSlaveVykrytiStatus == SalesOrderSlaveVykrytiStatus.NONE)
            {
                switch (o_header.SlaveState)
                {
                    case SalesOrderSlaveStatus.MoneyS5_Received:
                        o_header.SalesOrderSlaveVykrytiStatus = SalesOrderSlaveVykrytiStatus.OcekavaZpracovani;
                        break;
                    case SalesOrderSlaveStatus.MoneyS5_Invoiced:
                    case SalesOrderSlaveStatus.MoneyS5_OnTheWay:
                        o_header.SalesOrderSlaveVykrytiStatus = SalesOrderSlaveVykrytiStatus.Vyresena;
                        break;
                }
            }

            // Lines not marked for re-fulfilment keep whatever the caller assigned.
            if (o_line.isDovykryvat == false)
            {
                return;
            }

            #region Slave rozeslani

            // Orders whose slave state date is more than 5000 days before today are left
            // unchanged.
            var _DateOLD = DateTime.Now.AddDays(-(5000)).Date;

            #region SLAVE obj

            if (o_header.SlaveStateDate >= _DateOLD)
            {
                // Chci is false only for NONE and MoneyS5_Received; Invoiced, OnTheWay and every
                // other slave state go on to be processed.
                bool Chci = true;
                switch (o_header.SlaveState)
                {
                    case SalesOrderSlaveStatus.NONE:
                    case SalesOrderSlaveStatus.MoneyS5_Received:
                        Chci = false;
                        break;
                    case SalesOrderSlaveStatus.MoneyS5_Invoiced:
                    case SalesOrderSlaveStatus.MoneyS5_OnTheWay:
                        break;
                    default:
                        break;
                }

                if (Chci)
                {
                    // A fully delivered line sets the status to Vyresena, but only from NONE or
                    // OcekavaZpracovani, and then stops; a partial status set by another line is
                    // kept.
                    if (o_line.Dodano == o_line.Quantity)
                    {
                        switch (o_header.SalesOrderSlaveVykrytiStatus)
                        {
                            case SalesOrderSlaveVykrytiStatus.NONE:
                            case SalesOrderSlaveVykrytiStatus.OcekavaZpracovani:
                               o_header.SalesOrderSlaveVykrytiStatus = SalesOrderSlaveVykrytiStatus.Vyresena;

                                break;
                            default:
                                break;
                        }
                        return;
                    }


                    // Lines with a recorded resolution keep the states the caller set from that
                    // resolution.
                    if (!_Lines.ContainsKey(o_line.ID_eis_salesorderline))
                    {
                        var
                            _Current_VM_eis_product = DI.VM_APP.AllProducts.FirstOrDefault(VM_product =>
                                string.Equals(VM_product.VoucherNr, o_line.Kod));

                        // When the product is not in the catalogue, neither the order nor the line
                        // is changed here.
                        if (_Current_VM_eis_product != null)
                        {
                            switch (o_header.SalesOrderSlaveVykrytiStatus)
                            {
                                case SalesOrderSlaveVykrytiStatus.NONE:
                                case SalesOrderSlaveVykrytiStatus.OcekavaZpracovani:
                                case SalesOrderSlaveVykrytiStatus.Vyresena:
                                    o_header.SalesOrderSlaveVykrytiStatus = SalesOrderSlaveVykrytiStatus.CastecneVykryta;
                                    break;
                                case SalesOrderSlaveVykrytiStatus.CastecneVykryta:
                                    break;
                            }

                            o_line.Vlozit = o_line.Quantity - o_line.Dodano;
                            o_line.StavDodani = OrderLineDeliveryState.Nevykryto;
                            o_line.StavPolozkyObjednavky = StavPolozkyObjednavky.OcekavaZpracovani;
                        }
                    }
                }
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Returns the lines of one order keyed by row index 0..n-1, each line being a map of
        /// column names to strings. Passing "eis_salesorderlocal" switches to the local order and
        /// line tables; any other sTable value reads the central ones.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> getSalesOrderLinesInfo(SE.DBType dbType, string sTable, int id)
        {
            string orderColumn = @"eis_salesorderid";
            string lineTable = @"eis_salesorderline";
            if (sTable == @"eis_salesorderlocal")
            {
                orderColumn = @"eis_salesorderlocalid";
                lineTable = @"eis_salesorderlinelocal";
            }
            var d = new Dictionary<int, Dictionary<string, string>>();
            var dt = dbGetDataTable(
                dbType,
                "SELECT l.quantity, l.eis_productid, l.eis_unitid,l.unitpricemst,l.pricevatmst,l.eis_vatcodeid ,",
                "l.pricemst,l.productname,l.productdescription, v.percent, p.name as name2",
                " FROM ",
                lineTable,
                " l left outer join eis_vatcode v on l.eis_vatcodeid = v.evidioid",
                " left outer join eis_product p on l.eis_productid = p.evidioid",
                "  WHERE ",
                orderColumn,
                " = ",
                id.ToString(),
                ";");
            // DataRow lookups fall back to a case-insensitive match, so "Quantity" finds the
            // lowercase column. Null values such as a missing VAT join turn into empty strings
            // through DBNull.ToString.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow myRow = dt.Rows[i];
                d.Add(i, new Dictionary<string, string>());
                d[i].Add("quantity", myRow["Quantity"].ToString());
                d[i].Add(T_eis_product, myRow["eis_productid"].ToString());
                d[i].Add("eis_unit", myRow[dbcnProd_IdJednotky].ToString());
                d[i].Add("unitpricemst", myRow["UnitPriceMst"].ToString());
                d[i].Add(dbcnProd_DPC, myRow["PriceVatMst"].ToString());
                d[i].Add("eis_vatcode", myRow["eis_VatCodeid"].ToString());
                d[i].Add("pricemst", myRow["PriceMst"].ToString());
                d[i].Add("productname", myRow["ProductName"].ToString());
                d[i].Add("productdescription", myRow["ProductDescription"].ToString());
                d[i].Add("percent", myRow["Percent"].ToString());
                d[i].Add("productdescription2", myRow["name2"].ToString());
            }

            return d;
        }

        /// <summary>
        /// Reads only the first row of agb_osdatalocal and returns true only when ignoreproxy
        /// renders as "1". An empty table or any other value gives false.
        /// </summary>
        public static bool getIgnoreProxy(SE.DBType dbType)
        {
            DataTable dt = DB.dbGetDataTable(dbType, "SELECT ", DB.edbi("ignoreproxy"), " FROM ",
                DB.edbi("agb_osdatalocal"));
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["ignoreproxy"].ToString() == "1")
                {
                    return true;
                }

                return false;
            }

            return false;
        }
    }
}
