/*
 * Keeps the static SQLite connections of the DB class and the table-level work done on them. init
 * calls LoadSqlCipher and then ConnectDBs. WriteTable turns the pending row changes of a DataTable
 * into DELETE, INSERT and UPDATE statements, using ColumnSQLStringbyDataType to render each value
 * as SQL text and to collect blob values that are bound later as parameters. ReadTable and
 * GetTable load a whole table back into a DataTable. TryDeleteAll closes the connections and
 * removes the database files, and the attach helpers copy a database into a shared in-memory
 * database that the private connection can also see. All of these methods share the static
 * connection fields, so closing or nulling one affects every later call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using MelriRex.HUB;
using Microsoft.Data.Sqlite;
using static EvraDor.Synchronizator.Classes.SE;
using static EvraDor.Synchronizator.Classes.SG;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Globalization;
using EvraDor.Models;
using M = EvraDor.Synchronizator.Models;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public static partial class DB
    {
        /// <summary>
        /// Set to OK by init before the connections are opened.
        /// </summary>
        public static SyncStatusType SyncStatus { get; set; }

        private const bool cbDROP_NONEXISTING_DATABASE_ON_VALIDATE = false;


        /// <summary>
        /// LoadSqlCipher runs before ConnectDBs so that the library is in place when the
        /// connections open. The method returns ConnectDBs' result unchanged; SyncStatus is OK even
        /// when connecting fails.
        /// </summary>
        public static bool init()
        {
            LoadSqlCipher();
            SyncStatus = SyncStatusType.OK;
            if (ConnectDBs()) return true;
            return false;
        }

        /// <summary>
        /// Connections shared by every method of DB. TryDeleteAll closes all five file-backed ones,
        /// but it sets only dbConPublic and dbConPrivate back to null.
        /// </summary>
        private static SqliteConnection dbConPublic;
        private static SqliteConnection dbConSync_PUBLIC;
        private static SqliteConnection dbConPrivate;
        private static SqliteConnection dbConSyncINDIVIDUAL;
        private static SqliteConnection dbConData_INDIVIDUAL;
        private static SqliteConnection dbMEMORY;



        public static Nastaveni nastaveni;


        const int ciIs_DAREK = 1;
        const int ciIs_BeznyProdukt = 0;
        const int ciIs_typbodu_PRIZNANY = 1;
        const int ciIs_typbodu_NEPRIZNANY = 0;
        const int ciIs_typbodu_PRIDUKTDATA = 9;

        public static int idCustomer;
        public static int idContact;
        public static int chosenWarehouseId;
        public static int idWarehouse;
        public static string extIdWarehouse;
        public static int idAktualObj;
        public static bool jeMatka;
        public static string extIdCustomerMatka;
        public static string idCustomerMatka;

        public static DataTable tableDeti;
        private static DataTable sysFilesTable;
        private const string T_eis_product = "eis_product";

        private const string dbcnProd_IdProd = "evidioid";
        private const string dbcnProd_IdComp = "eis_companyid";
        private const string dbcnProd_IdDPH = "eis_vatcodeid";
        private const string dbcnProd_IdJednotky = "eis_unitid";
        private const string dbcnProd_Kod = "vouchernr";
        private const string dbcnProd_Nazev = "name";
        private const string dbcnProd_KsVKartonu = "package";
        private const string dbcnProd_DPC = "pricevatmst";
        private const string dbcnProd_Popis = "description";
        private const string C_eis_proudct_ExtId = "extid";
        private const string C_int01 = "int01";
        private const string C_eis_bomid = "eis_bomid";
        private const string csUcinnaLatka = "---ucinna-latka---";
        private const string csfotkysouboru = "---fotky-skudcu---";
        private const string cspodpora = "---podpora---";
        private const string cspredzasobeni_varianty = "---predzasobeni-varianty---";
        private const string C_eis_prouduct_excerpt = "excerpt";
        private const string C_eis_prouduct_nicename = "nicename";
        private const string C_eis_prouduct_pricelistextid = "pricelistextid";
        private const string C_eis_prouduct_shortdescription = "shortdescription";
        private const string C_eis_prouduct_warranty = "warranty";
        private const string C_eis_product_recommend = "recommend";
        private const string C_eis_productgroupid = "eis_productgroupid";
        private const string C_eis_product_variants = "variants";
        private const string C_eis_product_type = "type";
        private const string C_as_ean = "ean";
        private const string C_as_LandatorWebID = "landatorwebid";
        private const string C_as_KMENOVA_KARTA_AND_PRIPRAVEK = "masterproduct";
        private const string C_as_prepoctenebaleni = "prepoctenebaleni";
        private const string C_as_expirace_nadmer_predzasobeni = "expirace";
        private const string C_as_Pouziti = "pouziti";
        private const string C_as_Vyprodej = "vyprodej";
        private const string C_as_image = "image";

        private const string csUcinnaLatkaBezObsahu = "-";

        #region sloupce

        private const string nodeliveryminimalprice = "nodeliveryminimalprice";
        private const string C_as_eis_warehouseid = "eis_warehouseid";


        #endregion

        #region vytvoř jeden typ uzivatele
        /// <summary>
        /// Turns each row returned by getNonAdminUsers into one OSApp_Account, keeping the row
        /// order, so an empty table gives an empty collection.
        /// </summary>
        public static ObservableCollection<OSApp_Account> GetAccountsNonAdmin(
             DBType dbType
            , OSAccountRightType RightType
            , string adminOblast)
        {
            var dt = getNonAdminUsers(dbType
                , RightType
                , adminOblast);
            var ret = new ObservableCollection<OSApp_Account>();
            foreach (DataRow xrow in dt.Rows)
            {
                ret.Add(CreateOSAPP_Account(xrow));
            }
            return ret;
        }

        /// <summary>
        /// Maps one account row to an OSApp_Account. Most fields are read with direct string casts,
        /// so a DBNull in any of those columns throws instead of giving an empty value.
        /// </summary>
        private static OSApp_Account CreateOSAPP_Account(DataRow xrow)
        {
            // The settings column is a '|'-separated list: the body group id, then "label:id" for
            // P1 and P2, then "label:date" for the P1 and P2 valid-until dates. For example,
            // "12|x:34|y:" gives body 12, P1 34 and P2 0, and both dates stay at MaxValue.
            string[] saSettingsParts = ((string)xrow[C_as_GroupBody__GroupP1__GroupP2]).Split('|');
            // The first part must be an integer. Convert.ToInt32 throws on anything else, so a
            // malformed value aborts the whole GetAccountsNonAdmin call.
            int ID_eis_customergroupBody = System.Convert.ToInt32(saSettingsParts[0]);
            int ID_eis_customerP1Group = 0;
            int ID_eis_customerP2Group = 0;
            DateTime dt_P1Group_PlatnostDo = DateTime.MaxValue;
            DateTime dt_P2Group_PlatnostDo = DateTime.MaxValue;
            // Only the text after the first ':' is used and the label before it is ignored. An
            // empty value leaves the group id at 0, and non-numeric text throws.
            if (saSettingsParts.Count() > 1)
            {
                string[] saP1Group = saSettingsParts[1].Split(':');
                if (saP1Group.Count() > 1 && saP1Group[1].Length > 0)
                {
                    ID_eis_customerP1Group = System.Convert.ToInt32(saP1Group[1]);
                }
            }
            if (saSettingsParts.Count() > 2)
            {
                string[] saP2Group = saSettingsParts[2].Split(':');
                if (saP2Group.Count() > 1 && saP2Group[1].Length > 0)
                {
                    ID_eis_customerP2Group = System.Convert.ToInt32(saP2Group[1]);
                }
            }
            // The date parts are optional. A missing part, an empty value, or text that does not
            // match yyyy-MM-dd leaves the date at DateTime.MaxValue instead of throwing.
            if (saSettingsParts.Count() > 3)
            {
                string[] saP1PlatnostDo = saSettingsParts[3].Split(':');
                if (saP1PlatnostDo.Count() > 1 && saP1PlatnostDo[1].Length > 0)
                {
                    // TryParseExact with a fixed numeric pattern needs the exact yyyy-MM-dd shape.
                    // The culture only supplies the calendar and the digits.
                    if (DateTime.TryParseExact(saP1PlatnostDo[1], "yyyy-MM-dd"
                        , new CultureInfo("cs-CZ")
                        , DateTimeStyles.None
                        , out DateTime dtPlatnostDo)
                        )
                    {
                        dt_P1Group_PlatnostDo = dtPlatnostDo;
                    }
                }
            }
            if (saSettingsParts.Count() > 4)
            {
                string[] saP2PlatnostDo = saSettingsParts[4].Split(':');
                if (saP2PlatnostDo.Count() > 1 && saP2PlatnostDo[1].Length > 0)
                {
                    if (DateTime.TryParseExact(saP2PlatnostDo[1], "yyyy-MM-dd"
                        , new CultureInfo("cs-CZ")
                        , DateTimeStyles.None
                        , out DateTime dtPlatnostDo)
                        )
                    {
                        dt_P2Group_PlatnostDo = dtPlatnostDo;
                    }
                }
            }
            // MinimalPrice is stored as text and parsed here. A value that is not integer text
            // throws, so the column must always hold a whole number.
            return new OSApp_Account
            {
                MoneyUserID = (string)xrow[AS_MoneyUserID],
                EXTID_eis_customer = (string)xrow[AS_EXTID_Customer],
                EXTID_eis_user = (string)xrow["itcnUser_ExtIdUser"],
                CUSTOMER_Nazev = (string)xrow["itcnOdb_Nazev"],
                USER_AdresaNazev = (string)xrow["itcnOdb_DceraNazev"],
                USER_Jmeno = (string)xrow["itcnKont_Jmeno"],
                CUSTOMER_Ico = (string)xrow[C_ico],
                CUSTOMER_Dic = (string)xrow[C_dic],
                CUSTOMER_Mesto = (string)xrow[C_inv_city],
                CUSTOMER_Ulice = (string)xrow[C_inv_street],
                CUSTOMER_Psc = (string)xrow[C_inv_zipcode],
                CUSTOMER_Phone = (string)xrow[C_inv_tel],
                CUSTOMER_Email = (string)xrow[C_inv_email],
                CUSTOMER_www = (string)xrow[C_inc_www],
                EXTID_Customer_Matka = (string)xrow[AS_Extit_Customer_Matka],
                ID_eis_warehouse = System.Convert.ToInt32(xrow[C_as_eis_warehouseid]),
                ID_eis_customergroup = System.Convert.ToInt32(xrow[C_eis_customergroupid]),
                ID_eis_customergroupBody = ID_eis_customergroupBody,
                ID_Customer_Matka = System.Convert.ToInt32(xrow[AS_ID_Customer_Matka]),
                ID_eis_customerP1Group = ID_eis_customerP1Group,
                ID_eis_customerP2Group = ID_eis_customerP2Group,
                P1Group_PlatnostDo = dt_P1Group_PlatnostDo,
                P2Group_PlatnostDo = dt_P2Group_PlatnostDo,
                DeliveryConfig = (string)xrow[C_as_TerminyDodani],
                CUSTOMER_MessageFromABO = (string)xrow[C_AS_IndividualMessage],
                MinimalPrice = System.Convert.ToInt32((string)xrow[nodeliveryminimalprice])
            };
        }
        #endregion


        /// <summary>
        /// Rewrites one row of the local sales order table, found by LocalId, from the order
        /// object. Every value except the id goes through edbs. LocalId is written as a bare
        /// number, and Status is saved as its integer value.
        /// </summary>
        public static bool UpdateLocalOrder(M.eis_salesorder _order, DBType dbType)
        {
            dbExecute(dbType, new string[]{
                "UPDATE ", T_eis_salesorderlocal,
                " SET ", C_eis_salesorder_Note, " = ", edbs(_order.Note),
                ", ", C_eis_salesorder_NoteInt, " = ", edbs(_order.NoteInt),
                 ", ", C_eis_salesorder_Status, " = ", edbs(((int)_order.Status).ToString()),
                 ", ", C_eis_salesorder_VoucherNr, " = ", edbs(_order.VoucherNr),
                 ", ", C_eis_salesorder_EXTID, " = ", edbs(_order.ExtId),
                 ", ", C_eis_salesorder_EXTID_Warehouse, " = ", edbs(_order.ExtId_Warehouse),
                 ", ", C_eis_salesorder_EXTID_Delivery, " = ", edbs(_order.ExtId_Delivery),
                 ", ", C_eis_salesorder_EXTID_Payment, " = ", edbs(_order.ExtId_Payment),
                  ", ", C_eis_salesorder_ID_Payment, " = ", edbs(_order.Payment.ToString()),
                  ", ", C_eis_salesorder_ID_Delivery, " = ", edbs(_order.Delivery.ToString()),
                  ", ", C_eis_salesorder_DateCreated, " = ", edbs(_order.DateCreated.ToString()),
                " WHERE ", C_eis_salesorder_ID, " = ", _order.LocalId.ToString()
            });

            return true;
        }
        /// <summary>
        /// These two overloads only resolve the target enum to its connection through DBSelector
        /// and then delegate.
        /// </summary>
        public static bool WriteTable(ValidatorMode _mode, SYNC_DBTarget dbTarget, PogTableInfo pti)
        {
            return WriteTable(_mode, DBSelector(dbTarget), pti);
        }
        public static bool WriteTable(ValidatorMode _mode, DATA_DBTarget dbTarget, PogTableInfo pti)
        {
            return WriteTable(_mode, DBSelector(dbTarget), pti);
        }
        /// <summary>
        /// Persists only rows whose RowState is Added, Deleted or Modified. Unchanged rows are
        /// skipped. Returns false if any statement fails, so a caller must check the result.
        /// Inserts flushed in an earlier batch are not rolled back on failure. The table name and
        /// column names are put into the SQL text, and so are the values, through
        /// ColumnSQLStringbyDataType.
        /// </summary>
        public static bool WriteTable(ValidatorMode _mode, SqliteConnection cn, PogTableInfo pti)
        {
            DataTable tbl; string primaryKeyName = ""; Dictionary<string, int> columnNames; Dictionary<int, PogTableColumn> columnInfos;
            // The mode picks which of the two table descriptions in PogTableInfo supplies the
            // rows, the key name and the column types. Any other mode throws before anything is
            // written.
            switch (_mode)
            {
                case ValidatorMode.DATA:
                    tbl = pti.DATA.DataTable;
                    primaryKeyName = pti.DATA.PrimaryKeyName();
                    columnNames = pti.DATA.ColumnNames;
                    columnInfos = pti.DATA.ColumnInfos;
                    break;
                case ValidatorMode.SYNC:
                    tbl = pti.SYNC.DataTable;
                    primaryKeyName = pti.SYNC.PrimaryKeyName();
                    columnNames = pti.SYNC.ColumnNames;
                    columnInfos = pti.SYNC.ColumnInfos;
                    break;
                default:
                    throw new Exception("Unexpected Exception 2");
            }
            try
            {
                // deletedIds removes duplicate keys from the DELETE list. BlobsAdd and BlobsUpdate
                // collect the @blobN parameters for the insert and update text. The three flags
                // record whether each kind of statement received any row.
                var deletedIds = new Dictionary<string, int>();
                var BlobsAdd = new Dictionary<string, byte[]>();
                var BlobsUpdate = new Dictionary<string, byte[]>();
                StringBuilder cDELSt_end = new StringBuilder();
                StringBuilder cUPDSt_end = new StringBuilder();
                StringBuilder cINSSt_end = new StringBuilder();
                cDELSt_end.Append("DELETE FROM `" + pti.TableName + "` where `" + primaryKeyName + "` in (");
                bool bNoDELETEDRow = true;
                bool bNoINSERTEDRow = true;
                bool bNoUPDATEDRow = true;
                // Inserts are sent in batches so one command text does not grow with the whole
                // table. For example, the 101st added row flushes the first 100 statements, then
                // starts a new batch of its own.
                var batch_limit = 100;
                var batch_current = 0;

                foreach (DataRow deltaRow in tbl.Rows)
                {
                    // batch_current counts only added rows. Deleted and modified rows are sent
                    // together at the end, however many there are.
                    if (deltaRow.RowState == DataRowState.Added)
                    {
                        batch_current++;
                        // The flush runs inside its own transaction, so each batch of inserts is
                        // committed as one unit before the builder is replaced.
                        if (batch_current > batch_limit)
                        {
                            batch_current = 0;
                            var ssql = cINSSt_end.ToString();
                            if (ssql.Length > 0)
                            {
                                using var tran = cn.BeginTransaction();
                                var cmd = new SqliteCommand(ssql, cn, tran);
                                // The whole BlobsAdd dictionary is bound to each flushed batch, so
                                // every @blobN name used in the batch text has a value.
                                foreach (var pi in BlobsAdd)
                                {
#pragma warning disable CS0618 // Type or member is obsolete
                                    cmd.Parameters.Add(pi.Key, SqliteType.Blob).Value = pi.Value;
#pragma warning restore CS0618 // Type or member is obsolete
                                }

                                cmd.ExecuteNonQuery();

                                cmd = cn.CreateCommand();
                                tran.Commit();
                            }

                            // A new StringBuilder starts the next batch. Statements flushed here
                            // are not part of the final cINSSt, which holds only the rows added
                            // since the last flush.
                            cINSSt_end = new StringBuilder();
                        }

                        // OR IGNORE makes SQLite skip, without an error, any row that breaks a
                        // unique or primary key constraint. That is why deletes run before inserts
                        // further down.
                        cINSSt_end.Append("INSERT OR IGNORE INTO `" + pti.TableName + "` (");
                        bool bFirstParameter = true;
                        foreach (var col in columnNames)
                        {
                            // In DATA mode the primary key column is left out of the column list
                            // and the value list, so the database supplies the key. In SYNC mode
                            // the key is written as read.
                            if (col.Key == primaryKeyName && _mode == ValidatorMode.DATA)
                            {
                                continue;
                            }

                            if (!bFirstParameter) cINSSt_end.Append(",");
                            bFirstParameter = false;
                            cINSSt_end.Append('`');
                            cINSSt_end.Append(col.Key);
                            cINSSt_end.Append('`');
                        }

                        cINSSt_end.Append(") VALUES (");
                        bFirstParameter = true;
                        foreach (var col in columnNames)
                        {
                            if (col.Key == primaryKeyName && _mode == ValidatorMode.DATA)
                            {
                                continue;
                            }

                            if (!bFirstParameter) cINSSt_end.Append(",");
                            bFirstParameter = false;
                            // columnNames maps a column name to an index into columnInfos. The
                            // declared type, in lowercase, decides how ColumnSQLStringbyDataType
                            // renders the value.
                            string sT = columnInfos[col.Value].ColumnDataType.ToLower();
                            cINSSt_end.Append(ColumnSQLStringbyDataType(sT, deltaRow, col.Key, DataRowVersion.Current, ref BlobsAdd));
                        }

                        cINSSt_end.Append(");");

                        bNoINSERTEDRow = false;
                        continue;
                    }

                    // Deleted rows only contribute their key to a single "DELETE ... in (...)"
                    // statement.
                    if (deltaRow.RowState == DataRowState.Deleted)
                    {
                        // A deleted row exposes only its Original version, so the key is read from
                        // there.
                        var id = deltaRow[primaryKeyName, DataRowVersion.Original].ToString();
                        // An empty key becomes the literal null and is handled again after the
                        // loop.
                        if (id.Trim().Length == 0) id = "null";
                        // Each key enters the list once. For example, keys 5, 5 and 7 give "in
                        // (5,7".
                        if (!deletedIds.ContainsKey(id))
                        {
                            deletedIds.Add(id, 0);
                            if (!bNoDELETEDRow) cDELSt_end.Append(",");
                            bNoDELETEDRow = false;
                            // Integer keys go in bare and all other keys are quoted with single
                            // quotes doubled. For example, 5, A'B and an empty key give "in
                            // (5,'A''B',null".
                            if (id == "null" || long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                            {
                                cDELSt_end.Append(id);
                            }
                            else
                            {
                                cDELSt_end.Append("'" + id.Replace("'", "''") + "'");
                            }
                        }

                        continue;
                    }

                    // A modified row becomes one UPDATE that rewrites every column, not only the
                    // changed ones.
                    if (deltaRow.RowState == DataRowState.Modified)
                    {
                        cUPDSt_end.Append("UPDATE `" + pti.TableName + "` set ");
                        bool bFirstParameter = true;
                        // Unlike the insert path, the key column is not skipped here in either
                        // mode, so a changed key is written as well.
                        foreach (var col in columnNames)
                        {
                            if (bFirstParameter)
                            {
                            }
                            else
                            {
                                cUPDSt_end.Append(",");
                            }

                            bFirstParameter = false;
                            cUPDSt_end.Append("`");
                            cUPDSt_end.Append(col.Key);
                            cUPDSt_end.Append("`");
                            cUPDSt_end.Append("=");
                            string sT = columnInfos[col.Value].ColumnDataType.ToLower();
                            cUPDSt_end.Append(ColumnSQLStringbyDataType(sT, deltaRow, col.Key, DataRowVersion.Current, ref BlobsUpdate));
                        }

                        // The WHERE clause uses the Original version of the key, so a row whose
                        // key was changed is still found under its old value.
                        cUPDSt_end.Append(" where `" + primaryKeyName + "` = ");
                        {
                            string sT = columnInfos[columnNames[primaryKeyName]].ColumnDataType.ToLower();
                            cUPDSt_end.Append(ColumnSQLStringbyDataType(sT, deltaRow, primaryKeyName, DataRowVersion.Original, ref BlobsUpdate));
                        }

                        cUPDSt_end.Append(";");
                        bNoUPDATEDRow = false;
                        continue;
                    }

                    // Any other RowState, such as Detached, is not written; the loop only breaks
                    // into an attached debugger and goes on.
                    if (deltaRow.RowState == DataRowState.Unchanged)
                    {
                        continue;
                    }
                    else
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                }

                // The IN list is closed even when empty. The text is only used when bNoDELETEDRow
                // is false.
                cDELSt_end.Append(")");

                // Here, we check for NULL value for PrimaryKey - who knows where this bug comes from.
                if(deletedIds.ContainsKey("null"))
                {
                    // "x in (null)" matches no row in SQL, so rows with a NULL key need this extra
                    // OR condition to be deleted.
                    cDELSt_end.Append(" or " + primaryKeyName + " is null");
                }

                cDELSt_end.Append(";");

                var cDELSt = "";
                var cINSSt = "";
                var cUPDSt = "";


                // Each statement is taken only if at least one row of that kind was found, so a
                // table with no changes sends nothing.
                if (bNoDELETEDRow == false)
                {
                    cDELSt = cDELSt_end.ToString();
                }

                if (bNoINSERTEDRow == false)
                {
                    cINSSt = cINSSt_end.ToString();
                }

                if (bNoUPDATEDRow == false)
                {
                    cUPDSt = cUPDSt_end.ToString();
                }

                // Order matters: deletes run first so that inserts reusing a deleted key are not
                // dropped by OR IGNORE, and updates run last. Each step gets a new command so no
                // earlier parameters carry over.
                var cmdWrite = cn.CreateCommand();
                if (cDELSt.Length > 0)
                {
                    cmdWrite.CommandText = cDELSt;
                    cmdWrite.ExecuteNonQuery();
                    cmdWrite = cn.CreateCommand();
                }

                // The final insert text contains only rows added since the last flush. It still
                // receives every BlobsAdd entry, so each @blobN placeholder has a value.
                if (cINSSt.Length > 0)
                {
                    cmdWrite.CommandText = cINSSt;
                    foreach (var pi in BlobsAdd)
                    {
#pragma warning disable CS0618 // Type or member is obsolete
                        cmdWrite.Parameters.Add(pi.Key, SqliteType.Blob).Value = pi.Value;
#pragma warning restore CS0618 // Type or member is obsolete
                    }

                    cmdWrite.ExecuteNonQuery();
                    cmdWrite = cn.CreateCommand();
                }

                // Update blobs come from a separate dictionary, so their @blobN numbering starts
                // at 0 apart from the insert blobs.
                if (cUPDSt.Length > 0)
                {
                    cmdWrite.CommandText = cUPDSt;
                    foreach (var pi in BlobsUpdate)
                    {
#pragma warning disable CS0618 // Type or member is obsolete
                        cmdWrite.Parameters.Add(pi.Key, SqliteType.Blob).Value = pi.Value;
#pragma warning restore CS0618 // Type or member is obsolete
                    }

                    cmdWrite.ExecuteNonQuery();
                }
            }
            catch (System.Exception exc)
            {
                // Any error stops the writing at that point. Statements or batches already run
                // stay in the database.
                System.Diagnostics.Debugger.Break();
                return false;
            }

            return true;
        }

        #region mazani databazi
        /// <summary>
        /// Removes the five database files in turn. For each one it closes the connection if it is
        /// open and deletes the file, and if the file cannot be deleted it leaves a ".del" marker
        /// beside it. The final sweep of the app data directory decides the result, so true means
        /// no ".db" file is left there.
        /// </summary>
        public static async Task<bool> TryDeleteAll()
        {
            // The connection must be closed before File.Delete, or the file is usually still held
            // open and the delete fails.
            if (!Equals(dbConSyncINDIVIDUAL, null) && dbConSyncINDIVIDUAL.State == ConnectionState.Open)
            {
                dbConSyncINDIVIDUAL.Close();
            }
            var sSyncInd = OS_Konfigurace.Sync_Individual.getDBFullPath();
            if (System.IO.File.Exists(sSyncInd))
            {
                try
                {
                    // Collecting and waiting for finalizers releases handles held by objects that
                    // are unreachable but not yet finalized. The delete can fail without this.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(sSyncInd);
                }
                catch
                {
                    // If the delete fails, the path is only marked with a ".del" file. The
                    // exception is dropped and the method carries on with the next database.
                    CreateDelFile(sSyncInd);
                }
            }

            if (!Equals(dbConSync_PUBLIC, null) && dbConSync_PUBLIC.State == ConnectionState.Open)
            {
                await dbConSync_PUBLIC.CloseAsync();
            }

            var sSync = OS_Konfigurace.Sync.getDBFullPath();
            if (System.IO.File.Exists(sSync))
            {
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(sSync);
                }
                catch
                {
                    CreateDelFile(sSync);
                }
            }

            if (!Equals(dbConData_INDIVIDUAL, null) && dbConData_INDIVIDUAL.State == ConnectionState.Open)
            {
                dbConData_INDIVIDUAL.Close();
            }

            var sindData = OS_Konfigurace.Private_Individual.getDBFullPath();
            if (System.IO.File.Exists(sindData))
            {
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(sindData);
                }
                catch
                {
                    CreateDelFile(sindData);
                }
            }

            // Unlike the other connections, the public and private ones are also set to null after
            // closing.
            if (!Equals(dbConPublic, null) && dbConPublic.State == ConnectionState.Open)
            {
                dbConPublic.Close();
                dbConPublic = null;
            }

            var sdata = OS_Konfigurace.Public.getDBFullPath();
            if (System.IO.File.Exists(sdata))
            {
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(sdata);
                }
                catch
                {
                    CreateDelFile(sdata);
                }
            }

            if (!Equals(dbConPrivate, null) && dbConPrivate.State == ConnectionState.Open)
            {
                dbConPrivate.Close();
                dbConPrivate = null;
            }

            var sdataPri = OS_Konfigurace.Private.getDBFullPath();
            if (System.IO.File.Exists(sdataPri))
            {
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.File.Delete(sdataPri);
                }
                catch
                {
                    CreateDelFile(sdataPri);
                }
            }

            // The sweep with no kept files also retries every remaining ".db" file in the
            // directory, including any that failed above.
            return DeleteRemainingDBfiles();
        }

        /// <summary>
        /// Creates an empty marker named after the file plus ".del", for example "x.db" becomes
        /// "x.db.del". An existing marker is left alone and every error is swallowed. The sweep
        /// deletes only ".db" files, so markers stay in place.
        /// </summary>
        internal static void CreateDelFile(string sfile)
        {
            try
            {
                var fnm = sfile + ".del";
                if (!System.IO.File.Exists(fnm))
                {
                    System.IO.File.Create(fnm).Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes every ".db" file in the app data directory except those whose full path is in
        /// keepFiles. Returns false if any file survives all retries.
        /// </summary>
        private static bool DeleteRemainingDBfiles(List<string> keepFiles)
        {
            bool bAllDeleted = true;
            GC.Collect();
            var di = new System.IO.DirectoryInfo(OS_Konfigurace.getAppDataDirectory());
            foreach (var fi in di.GetFiles())
            {
                if (!keepFiles.Contains(fi.FullName))
                {
                    // The extension comparison is case-sensitive and exact, so only files ending
                    // in ".db" are touched.
                    if (fi.Extension == ".db")
                    {
                        bool bisDeleted = false;
                        int cnt = 1;
                        // Up to three attempts, each after a sleep of cnt*100 ms: 100, 200 and
                        // then 300 ms, so about 600 ms at most per locked file.
                        while (cnt < 4 && bisDeleted == false)
                        {
                            try
                            {
                                System.Threading.Thread.Sleep(cnt * 100);
                                System.IO.File.Delete(fi.FullName);
                                bisDeleted = true;
                            }
                            catch (System.IO.IOException)
                            {
                                // Only IOException is retried. Other exceptions, such as access
                                // denied, leave the method.
                                ++cnt;
                            }
                        }

                        if (bisDeleted == false)
                        {
                            bAllDeleted = false;
                        }
                    }
                }
            }

            return bAllDeleted;
        }
        /// <summary>
        /// Convenience form that keeps no file and so sweeps every ".db" file.
        /// </summary>
        private static bool DeleteRemainingDBfiles()
        {
            return DeleteRemainingDBfiles(new List<string>());
        }
        #endregion

        #region napojení dalších db
        /// <summary>
        /// Copies the public database into a shared-cache in-memory database and leaves it attached
        /// to the private connection as PUB. The private connection can then query public tables in
        /// the same SQL.
        /// </summary>
        public static void AttachPublicToPrivate()
        {
            try
            {
                // A named in-memory database with cache=shared is one database for every
                // connection in the process that opens the same URI.
                SqliteCommand cmAttachPublic = new SqliteCommand("ATTACH DATABASE 'file:memdb1?mode=memory&cache=shared' AS PUB KEY '';", dbConPublic);
                cmAttachPublic.ExecuteNonQuery();
                // The private connection attaches before the public one detaches. SQLite frees a
                // shared in-memory database when no connection holds it any more, so reversing the
                // order would lose the copy.
                var cmAttachPrivate = new SqliteCommand("ATTACH DATABASE 'file:memdb1?mode=memory&cache=shared' AS PUB KEY '';", dbConPrivate);

                cmAttachPrivate.ExecuteNonQuery();

                // sqlcipher_export copies the schema and data of the calling connection's main
                // database into the named attached database.
                SqliteCommand cmExport = new SqliteCommand("SELECT sqlcipher_export('PUB');", dbConPublic);
                cmExport.ExecuteNonQuery();
                // Only the public connection detaches. The copy stays reachable through the
                // private connection.
                SqliteCommand cmDetach = new SqliteCommand("DETACH DATABASE PUB;", dbConPublic);
                cmDetach.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Break();
                throw new Exception("Nelze pripojit PUBLIC databazi do PRIVATE " + ex.Message);
            }
        }
        /// <summary>
        /// Same steps as AttachPublicToPrivate, using a second in-memory database name and the IND
        /// alias, with the individual data connection as the source.
        /// </summary>
        public static void AttachIndividualToPrivate()
        {
            try
            {
                SqliteCommand cmAttachIndividual = new SqliteCommand("ATTACH DATABASE 'file:memdb2?mode=memory&cache=shared' AS "
                                                        + IND + " KEY '';", dbConData_INDIVIDUAL);
                cmAttachIndividual.ExecuteNonQuery();
                var cmAttachPrivate = new SqliteCommand("ATTACH DATABASE 'file:memdb2?mode=memory&cache=shared' AS "
                                              + IND + " KEY '';", dbConPrivate);

                cmAttachPrivate.ExecuteNonQuery();

                // The export runs on the individual data connection, so its main database is what
                // gets copied.
                SqliteCommand cmExport = new SqliteCommand("SELECT sqlcipher_export('" + IND + "');", dbConData_INDIVIDUAL);
                cmExport.ExecuteNonQuery();
                SqliteCommand cmDetach = new SqliteCommand("DETACH DATABASE " + IND + ";", dbConData_INDIVIDUAL);
                cmDetach.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Break();
                throw new Exception("Nelze pripojit PUBLIC databazi do PRIVATE " + ex.Message);
            }
        }
        /// <summary>
        /// Detaching the private connection's alias leaves no connection holding the in-memory
        /// copy, so SQLite frees it.
        /// </summary>
        public static void DetachPublicFromPrivate()
        {
            SqliteCommand cmDetach = new SqliteCommand("DETACH DATABASE " + PUB + ";", dbConPrivate);
            cmDetach.ExecuteNonQuery();
        }
        /// <summary>
        /// Counterpart of AttachIndividualToPrivate for the IND alias.
        /// </summary>
        public static void DetachIndividualFromPrivate()
        {
            SqliteCommand cmDetach = new SqliteCommand("DETACH DATABASE " + IND + ";", dbConPrivate);
            cmDetach.ExecuteNonQuery();
        }
        #endregion
        public static string ColumnSQLStringbyDataType(string sColumnType, DataRow dr, string columnname, DataRowVersion drv, ref Dictionary<string, byte[]> _Blobs)
        {
            StringBuilder sb = new StringBuilder();
            switch (sColumnType)
            {
                case "decimal":
                    {
                        // Commas become dots so that decimal values such as "12,5" come out as
                        // 12.5. An empty value becomes null, and text that still does not parse is
                        // quoted.
                        var sval = dr[columnname, drv].ToString().Replace(',', '.');
                        if (sval.Length == 0) sb.Append("null");
                        else if (decimal.TryParse(sval, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) sb.Append(sval);
                        else sb.Append("'").Append(sval.Replace("'", "''")).Append("'");
                        break;
                    }
                case "int":
                    {
                        // Trimmed integer text goes in bare. An empty value becomes null, and text
                        // that does not parse is quoted, so the statement still builds.
                        var sval = dr[columnname, drv].ToString().Trim();
                        if (sval.Length == 0) sb.Append("null");
                        else if (long.TryParse(sval, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)) sb.Append(sval);
                        else sb.Append("'").Append(sval.Replace("'", "''")).Append("'");
                        break;
                    }
                // Text types are always quoted, so an empty or DBNull value becomes '' and never
                // SQL null.
                case "varchar":
                case "text":
                    sb.Append("'");
                    sb.Append(dr[columnname, drv].ToString().Replace("'", "''"));
                    sb.Append("'");
                    break;
                case "date":
                    {
                        // The raw value goes to formatDateTimeFromBrarovel2Custom with a
                        // minimum-date text, its replacement and the output format. A null result
                        // is written as ''.
                        var sdate = EvraDor.Synchronizator.Classes.SGU.formatDateTimeFromBrarovel2Custom(dr[columnname, drv].ToString(), "1.1.0001 0:00:00", "0001-01-01", "{0:yyyy-MM-dd}");
                        sb.Append("'");
                        sb.Append((sdate ?? "").Replace("'", "''"));
                        sb.Append("'");
                        break;
                    }
                case "datetime":
                    {
                        var sdatetime = EvraDor.Synchronizator.Classes.SGU.formatDateTimeFromBrarovel2Custom(dr[columnname, drv].ToString(), "1.1.0001 0:00:00", "0001-01-01 00:00:00", "{0:yyyy-MM-dd HH:mm:ss}");
                        sb.Append("'");
                        sb.Append((sdatetime ?? "").Replace("'", "''"));
                        sb.Append("'");
                        break;
                    }
                // The placeholder number is the dictionary's count, for example @blob0 and then
                // @blob1, so names stay unique within one dictionary.
                case "blob":
                    {
                        var blobName = "@blob" + _Blobs.Count().ToString();
                        sb.Append(blobName);
                        // The blob is read from the default row version, not from drv, and must be
                        // a byte[]; any other value, DBNull included, makes the cast throw.
                        _Blobs.Add(blobName, (byte[])dr[columnname]);
                        break;
                    }
                // Unknown types are quoted the same way as text.
                default:
                    sb.Append("'");
                    sb.Append(dr[columnname, drv].ToString().Replace("'", "''"));
                    sb.Append("'");
                    break;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Both overloads only resolve the target through DBSelector and delegate.
        /// </summary>
        public static DataTable ReadTable(DATA_DBTarget _target, string sTableName)
        {
            return ReadTable(DBSelector(_target), sTableName);
        }
        public static DataTable ReadTable(SYNC_DBTarget _target, string sTableName)
        {
            return ReadTable(DBSelector(_target), sTableName);
        }
        /// <summary>
        /// Returns every row of the table, or null on any failure, so callers must check for null.
        /// </summary>
        public static DataTable ReadTable(SqliteConnection cn, string sTableName)
        {
            try
            {
                // The name goes into single quotes without escaping, so it must be a plain table
                // name with no quote characters.
                var cmd_origTB = new SqliteCommand("SELECT * FROM '" + sTableName + "'", cn);
                try
                {
                    return GetTable(cmd_origTB);
                }
                catch (System.Exception exc)
                {
                    // Query errors, including a missing table, come back as null rather than as an
                    // exception.
                    System.Diagnostics.Debugger.Break();
                    return null;
                }
            }
            catch (System.Exception exc)
            {
                System.Diagnostics.Debugger.Break();
                return null;
            }
        }
        /// <summary>
        /// Runs the command and loads the full result set. The schema comes from the reader.
        /// </summary>
        public static DataTable GetTable(SqliteCommand cmd)
        {
            var dbreader = cmd.ExecuteReader();
            var dt = new DataTable();
            var dataset = new DataSet(); dataset.Tables.Add(dt);
            // The new table lives in a DataSet with constraint checks off, so Load does not throw
            // on rows that break a key or non-null rule read from the schema.
            dataset.EnforceConstraints = false;
            dt.Clear();
            dt.Rows.Clear();
            dt.Columns.Clear();
            // Load reads all rows of the reader's result set into the table.
            dt.Load(dbreader);
            return dt;
        }
        public static int ValidateDbs()
        {
            return 0;
        }
    }
}
