/*
 * Keeps everything one table needs during a synchronization run, in three views: a raw source
 * table (DBBrarovelDataTable with its own column dictionaries), a DATA configuration and a SYNC
 * configuration that pairs source IDs with IS IDs and their hashes. The constructor takes the
 * target databases, sync type and activation flag from the table enum and creates empty
 * containers. Columns are registered with AddColumn before any primary-key lookup or hashing,
 * because the key is always the column registered as number 0. Rows come in from XML nodes or
 * other instances, ID-to-hash and ID-translation dictionaries are rebuilt from the loaded tables,
 * and rows are then copied or updated into DATA, recorded in SYNC and written back through
 * DB.WriteTable. Local sales orders can also be packed as base64-encoded XML into activity rows.
 */
using static EvraDor.Synchronizator.Classes.SE;
using Newtonsoft.Json;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    public class PogTableInfo
    {
        /// <summary>
        /// Obsahuje strukturu a data tabulky
        /// Objekt je zakladni polozkou, ktera prestavuje lokalni kopii tabulky odvozenou ze zdrojove DB Evidia (SELECT * FROM table)
        /// Obsahuje data RAW z datove cesty: READ-Brarovel - ZAPIS-CLIENT a kompletni strukturu a data pro data v lokalni SYNC DB v ramci procesu DOWNLOAD
        /// soucasti objektu je 
        /// dictionary radek -> MD5 hash z Brarovel-RAW-READ
        /// 
        /// a pocita se tu s planovanou spriznenosti v tabulkach (parent/child tabulky)
        /// </summary>
        public SyncType SyncType;
        /// <summary>
        /// Target for the SYNC table, passed to DB.ReadTable and DB.WriteTable; set only by
        /// set_DATA_Target, where NONE is used for purely local tables.
        /// </summary>
        public SYNC_DBTarget SYNC_Target;
        /// <summary>
        /// Target for the DATA table, passed to DB.ReadTable and DB.WriteTable; set only by
        /// set_DATA_Target.
        /// </summary>
        public DATA_DBTarget DATA_Target;
        /// <summary>
        /// Drives TableName and, through it, the DataTable names and the raw primary-key name; set
        /// in the constructor or by SetTableName.
        /// </summary>
        public APP_TABLES Table;

        //pokud rozditelny hash tak aktualizuj Brarovel a zalozni je Brarovel (source-MASTER-Brarovel)
        public Dictionary<string, string> DBBrarovelMD5;
        // pokud rozditelny hash tak aktualizuj IS a zalozni je IS (source-MASTER-IS)
        // SOURCE nebude primarne ID IS stejny jako v Evidiu, ale plok rozznanebo budou muset existovat odrazy a priznaky v obou systemech.  
        public Dictionary<string, string> DBISMD5;
        // jeden subor pro preklad id mezi DB IS a DB Brarovel 
        public Dictionary<string, string> DBBrarovelIDToISID;
        /// <summary>
        /// Reverse of DBBrarovelIDToISID (isid -&gt; evidioid), rebuilt from SYNC rows, where the
        /// first row seen for a given isid wins.
        /// </summary>
        public Dictionary<string, string> DBISIDToBrarovelID;
        /// <summary>
        /// Direction flag for SetDataReference; with this value a "content" column is copied as it
        /// is instead of being base64-decoded.
        /// </summary>
        public const int consEvidiotoBrarovel = 0;
        /// <summary>
        /// Direction flag for SetDataReference; any value other than consEvidiotoBrarovel makes a
        /// "content" column be base64-decoded into bytes.
        /// </summary>
        public const int consEvidiotoIS = 1;

        /// <summary>
        /// The enum member's name, e.g. APP_TABLES.eis_customer gives "eis_customer"; it also feeds
        /// DBBrarovelPrimaryKeyName, which appends "id".
        /// </summary>
        public string TableName { get => Table.ToString(); }

        /// <summary>
        /// Set in every branch of set_DATA_Target; true only for the two groups that use
        /// ADMIN_INDIVIDUAL__CLIENT_PRIVATE as DATA target.
        /// </summary>
        public Boolean isActivationRequired { get; set; }

        // lokální kopie z Evidia -> slouží jako překlad dat a ID v takovém stavu jak jsou v Evidiu).
        public DataTable DBBrarovelDataTable;
        /// <summary>
        /// Raw column name -&gt; column number, filled by AddColumn for the raw source type;
        /// DBBrarovelAddRowsFromThisTableToDBBrarovel iterates it to decide which columns to copy.
        /// </summary>
        public Dictionary<string, int> DBBrarovelColumnNames;
        /// <summary>
        /// Camel-case name -&gt; column number; CreateDataRowFromXmlNode resolves XML element names
        /// through it to reach DBBrarovelColumnInfos.
        /// </summary>
        public Dictionary<string, int> DBBrarovelColumnNamesCamel;
        /// <summary>
        /// Column number -&gt; column info (name, type, format); the number links the two name
        /// dictionaries to the real column name and its declared type.
        /// </summary>
        public Dictionary<int, PogTableColumn> DBBrarovelColumnInfos;
        /// <summary>
        /// Named index definitions (index name -&gt; column names), filled by AddIndex, which
        /// rejects a repeated index name.
        /// </summary>
        public Dictionary<string, List<string>> Indexes;
        /// <summary>
        /// Rows keyed by a caller-supplied integer id, filled only by AddDataRow, which rejects a
        /// repeated id.
        /// </summary>
        public Dictionary<int, PogTableDataRow> DataRows;
        //Synchronizační lokální databáze obsahuje ID a MD5 hash pro vzájemné porovnání zda došlo ke změnám a pokud ano je nutné aktualizovat pouze pro záznamy, které se změnili. 
        public POG_TableConfig SYNC { get; set; }
        // datová lokální databáze obsahuje ostrá data, která jsou dodána z Evidia
        public POG_TableConfig DATA { get; set; }

        /// <summary>
        /// Maps sys_params, sys_tables, eis_customercontactperson and eio_task to SyncType.Local
        /// and every other table to Synced; unlike set_DATA_Target it changes no target or
        /// activation field.
        /// </summary>
        void set_SyncType()
        {
            switch (Table)
            {
                case APP_TABLES.sys_params:
                case APP_TABLES.sys_tables:
                case APP_TABLES.eis_customercontactperson:
                case APP_TABLES.eio_task:
                    SyncType = SyncType.Local;
                    break;
                default:
                    SyncType = SyncType.Synced;
                    break;
            }
        }
        /// <summary>
        /// Sets all four fields (isActivationRequired, SyncType, DATA_Target, SYNC_Target) in every
        /// branch, so the result depends only on Table. Example: eis_customer gives
        /// PRIVATE_ACTIVATED, PUBLIC, Synced, false; eis_salesorderlocal gives
        /// ADMIN_INDIVIDUAL__CLIENT_PRIVATE, NONE, Local, true.
        /// </summary>
        void set_DATA_Target()
        {
            switch (Table)
            {
                case APP_TABLES.eio_activity:
                case APP_TABLES.eis_salesorderlocal:
                case APP_TABLES.eis_salesorderlinelocal:
                case APP_TABLES.agb_osnedodanezbozilocal:
                    // Locally created tables that need activation: they have no SYNC table (target
                    // NONE) and are never paired with source IDs.
                    isActivationRequired = true;

                    SyncType = SyncType.Local;
                    DATA_Target = DATA_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PRIVATE;
                    SYNC_Target = SYNC_DBTarget.NONE;
                    break;

                // Local table that needs no activation; it goes to the activated private target
                // and also has no SYNC table.
                case APP_TABLES.agb_osdatalocal:
                    SyncType = SyncType.Local;
                    DATA_Target = DATA_DBTarget.PRIVATE_ACTIVATED;
                    SYNC_Target = SYNC_DBTarget.NONE;
                    isActivationRequired = false;
                    break;

                // Tables that exist at the source but are kept per client: their data is private
                // and their SYNC bookkeeping is individual, and activation is required.
                case APP_TABLES.eis_pricelist:
                case APP_TABLES.agb_vrnpohyb:
                case APP_TABLES.eis_salesorderline:
                case APP_TABLES.eis_salesorder:
                case APP_TABLES.agb_vrnbodovycenik:
                case APP_TABLES.eis_salesinvoice:
                case APP_TABLES.agb_vrnbodovesety:
                    isActivationRequired = true;

                    SyncType = SyncType.Synced;
                    DATA_Target = DATA_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PRIVATE;
                    SYNC_Target = SYNC_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PUBLIC; // individualni dotazeni dat...
                    break;

                // ----- umoznit lehky update tabulek adresaru (je predpokad, ze se budou delat update listu, tedy ze brarovel bude sto nahrat update na web)
                // ----- pokud se spojka nastavne na PUBLIC pak se neukoukne do SYNC tabulek a vsechno plne prenese 
                // ----- pokud by slo o mnozstvi dat, pak by to bylo pomale
                // ----- forma zpozdeneho ukladani aktualizovanych nebo nove psaných tabulek
                case APP_TABLES.eis_customer:
                case APP_TABLES.eis_contact:
                case APP_TABLES.eis_user:
                case APP_TABLES.agb_vrndealer:
                    // For these directory tables the SYNC table is public, while the data goes to
                    // the activated private target.
                    DATA_Target = DATA_DBTarget.PRIVATE_ACTIVATED;
                    SYNC_Target = SYNC_DBTarget.PUBLIC;
                    SyncType = SyncType.Synced;
                    isActivationRequired = false;
                    break;
                // Every table not named above, e.g. eis_product or sys_params, is Synced with both
                // DATA and SYNC targets set to PUBLIC.
                default:
                    isActivationRequired = false;
                    SyncType = SyncType.Synced;
                    DATA_Target = DATA_DBTarget.PUBLIC;
                    SYNC_Target = SYNC_DBTarget.PUBLIC;
                    break;
            }

        }

        /// <summary>
        /// Table is assigned first because set_DATA_Target switches on it and the DataTables below
        /// are named after TableName. DATA and SYNC each get their own empty dictionaries and
        /// DataTable, so column registrations for one view never reach the other.
        /// </summary>
        public PogTableInfo(APP_TABLES _table)
        {
            Table = _table;
            set_DATA_Target();

            DATA = new POG_TableConfig()
            {
                ColumnInfos = new Dictionary<int, PogTableColumn>(),
                ColumnNames = new Dictionary<string, int>(),
                ColumnNamesCamel = new Dictionary<string, int>(),
                DataTable = new DataTable(TableName)
            };

            SYNC = new POG_TableConfig()
            {
                ColumnInfos = new Dictionary<int, PogTableColumn>(),
                ColumnNames = new Dictionary<string, int>(),
                ColumnNamesCamel = new Dictionary<string, int>(),
                DataTable = new DataTable(TableName)
            }
            ;

            DBBrarovelColumnNames = new Dictionary<string, int>();
            DBBrarovelColumnNamesCamel = new Dictionary<string, int>();
            DBBrarovelColumnInfos = new Dictionary<int, PogTableColumn>();
            Indexes = new Dictionary<string, List<string>>();

            DataRows = new Dictionary<int, PogTableDataRow>();
            // Starts without columns; AddColumn adds them one by one for the raw source type.
            DBBrarovelDataTable = new DataTable(TableName);

            DBBrarovelMD5 = new Dictionary<string, string>();
            DBISMD5 = new Dictionary<string, string>();
            // ChildTables and ParentTables are declared near the end of the class but must be
            // created here, before AddChildTable or AddPArentTable is called.
            ChildTables = new List<APP_TABLES>();
            ParentTables = new List<APP_TABLES>();


            // Both translation dictionaries start empty; they are filled only by the two
            // *Actualize methods, which rebuild them from SYNC.DataTable.
            DBISIDToBrarovelID = new Dictionary<string, string>();
            DBBrarovelIDToISID = new Dictionary<string, string>();

        }

        /// <summary>
        /// Replaces SYNC.DataTable as a whole with the table that DB.ReadTable returns for
        /// SYNC_Target; SYNC's column dictionaries are left as they were.
        /// </summary>
        public void Datatable_SYNC_Read()
        {            
            SYNC.DataTable = DB.ReadTable(SYNC_Target, TableName);
        }

        /// <summary>
        /// Replaces DATA.DataTable as a whole with the table that DB.ReadTable returns for
        /// DATA_Target; DATA's column dictionaries are left as they were.
        /// </summary>
        public void Datatable_DATA_Read()
        {
            DATA.DataTable = DB.ReadTable(DATA_Target, TableName);
        }

        /// <summary>
        /// Hands the whole object to DB.WriteTable together with ValidatorMode.SYNC and
        /// SYNC_Target.
        /// </summary>
        public void Datatable_SYNC_Write()
        {
            DB.WriteTable(EvraDor.Synchronizator.Classes.SE.ValidatorMode.SYNC, SYNC_Target, this);
        }

        /// <summary>
        /// Hands the whole object to DB.WriteTable together with ValidatorMode.DATA and
        /// DATA_Target.
        /// </summary>
        public void Datatable_DATA_Write()
        {
            DB.WriteTable(EvraDor.Synchronizator.Classes.SE.ValidatorMode.DATA, DATA_Target, this);
        }

        /// <summary>
        /// Rebuilds DBISMD5 from scratch from DATA.DataTable. The key is the text of the column
        /// registered as DATA column number 0, and the value is the hash that
        /// Functions.DataRowToMD5 computes over the columns listed in DATA.ColumnNames. An empty
        /// table gives an empty dictionary. A repeated ID reports -44 and keeps the first hash.
        /// </summary>
        public void DBISMD5Actualize()
        {
            DBISMD5 = new Dictionary<string, string>();
            foreach (DataRow dr in DATA.DataTable.Rows)
            {
                string sID = dr[DBISPrimaryKeyName()].ToString();
                string sMD5 = Functions.DataRowToMD5(dr, DATA.ColumnNames);

                if (!DBISMD5.ContainsKey(sID))
                {
                    DBISMD5.Add(sID, sMD5);
                }
                else
                {
                    ErrorCodes.RaiseExeption(-44, "ID v IS se opakuje - duplicitni ID");
                }

            }

        }

        /// <summary>
        /// Builds evidioid -&gt; isid from the rows currently in SYNC.DataTable, so
        /// Datatable_SYNC_Read must run first.
        /// </summary>
        public void DBBrarovelIDToISIDActualize()
        {
            DBDictionaryActualize_default(ref DBBrarovelIDToISID, "evidioid", "isid");

        }
        /// <summary>
        /// Builds isid -&gt; evidioid from the rows currently in SYNC.DataTable.
        /// </summary>
        public void DBISIDToBrarovelIDActualize()
        {
            DBDictionaryActualize_default(ref DBISIDToBrarovelID, "isid", "evidioid");

        }
        /// <summary>
        /// The ref parameter lets the method replace the caller's field with a fresh dictionary.
        /// Unlike the MD5 rebuilds, a repeated key is skipped without error, and the first row
        /// wins: rows (evidioid "7", isid "12") and ("7", "15") give {"7": "12"}. Values are
        /// compared as text after ToString, so DBNull becomes "".
        /// </summary>
        void DBDictionaryActualize_default(ref Dictionary<string, string> _destination, String _KeyString, String _ValueString)
        {
            _destination = new Dictionary<string, string>();
            foreach (DataRow dr in SYNC.DataTable.Rows)
            {
                string sKey = dr[_KeyString].ToString();
                string sValue = dr[_ValueString].ToString();

                if (!_destination.ContainsKey(sKey))
                {
                    _destination.Add(sKey, sValue);
                }

            }
        }

        /// <summary>
        /// Collects the matching keys first and removes them in a second loop, because removing
        /// entries from a Dictionary while enumerating it throws InvalidOperationException. Only
        /// the keys of _RemoveIds matter; its int values are ignored, and IDs that are not in
        /// DBBrarovelMD5 are skipped.
        /// </summary>
        public void DBBrarovelMD5Remove(Dictionary<string, int> _RemoveIds)
        {

            Dictionary<string, int> lClearUp = new Dictionary<string, int>();
            foreach (KeyValuePair<string, string> kvp in DBBrarovelMD5)
            {
                if (_RemoveIds.ContainsKey(kvp.Key))
                {
                    lClearUp.Add(kvp.Key, 0);
                }
            }
            foreach (KeyValuePair<string, int> kvp in lClearUp)
            {
                DBBrarovelMD5.Remove(kvp.Key);
            }

        }
        /// <summary>
        /// Rebuilds DBBrarovelMD5 from DBBrarovelDataTable, keyed by the value in the column named
        /// TableName + "id". The hash is computed over DATA.ColumnNames, the same column list
        /// DBISMD5Actualize uses. A repeated ID reports -44 and keeps the first hash.
        /// </summary>
        public void DBBrarovelMD5Actualize()
        {
            DBBrarovelMD5 = new Dictionary<string, string>();
            foreach (DataRow dr in DBBrarovelDataTable.Rows)
            {
                string sID = dr[DBBrarovelPrimaryKeyName()].ToString();
                string sMD5 = Functions.DataRowToMD5(dr, DATA.ColumnNames);

                if (!DBBrarovelMD5.ContainsKey(sID))
                {
                    DBBrarovelMD5.Add(sID, sMD5);
                }
                else
                {
                    ErrorCodes.RaiseExeption(-44, "ID v Brarovel se opakuje - duplicitni ID");
                }
            }

        }

        /// <summary>
        /// Vrátí dictionary <id><md5 hash> obsahující veškerá data z <brarovel row> / ctení z DB BRAROVEL
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> DBBrarovelMD5Copy()
        {
            // Returns a new dictionary, so the caller can add or remove entries without changing
            // DBBrarovelMD5 itself.
            return DBBrarovelMD5Copy_universal(DBBrarovelMD5);

        }
        public Dictionary<string, string> DBISMD5Copy()
        {

            // Same independent copy, but of the IS-side hashes.
            return DBBrarovelMD5Copy_universal(DBISMD5);
        }
        /// <summary>
        /// Copies each key and hash into a new Dictionary; the strings are shared, which is
        /// harmless because strings are immutable.
        /// </summary>
        Dictionary<string, string> DBBrarovelMD5Copy_universal(Dictionary<string, string> _source)
        {
            Dictionary<string, string> F_dReturn = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> kvpSyncDictinary in _source)
            {
                string BrarovelId = kvpSyncDictinary.Key;
                string MD5 = kvpSyncDictinary.Value;

                if (F_dReturn.ContainsKey(BrarovelId))
                {
                    // nejsou data z Evidia ok - duplicita -> Zastavujeme vse
                    ErrorCodes.RaiseExeption(-39, "v Evidiu je vicekrat stejne ID!");
                }
                F_dReturn.Add(BrarovelId, MD5);
            }

            return F_dReturn;
        }
        /// <summary>
        /// Generuje kopii PogTableInfo a udela z nej brarovel-copy
        /// 
        /// </summary>
        /// <returns></returns>
        public PogTableInfo DBBrarovelGenerateBrarovelCopyObject()
        {
            // Creates a fresh instance for the same table, so targets and flags are recomputed.
            // The raw column dictionaries and SYNC.ColumnNames are shared by reference, so
            // AddColumn on either object changes both. Copy followed by Clear leaves the raw table
            // with the schema only and no rows. DATA and the hash dictionaries stay empty.
            PogTableInfo G_ptiReturnObject = new PogTableInfo(this.Table);

            G_ptiReturnObject.DBBrarovelColumnInfos = this.DBBrarovelColumnInfos;
            G_ptiReturnObject.DBBrarovelColumnNames = this.DBBrarovelColumnNames;
            G_ptiReturnObject.DBBrarovelColumnNamesCamel = this.DBBrarovelColumnNamesCamel;
            G_ptiReturnObject.SYNC.ColumnNames = this.SYNC.ColumnNames;
            G_ptiReturnObject.DBBrarovelDataTable = this.DBBrarovelDataTable.Copy();
            G_ptiReturnObject.DBBrarovelDataTable.Clear();


            return G_ptiReturnObject;

        }

        /// <summary>
        /// Same setup as the parameterless overload, but Clone copies only the schema, and the loop
        /// then imports rows from index from up to from + count - 1, capped at the row count.
        /// Example: with 10 rows, from = 8 and count = 5 imports rows 8 and 9; from = 12 imports
        /// nothing.
        /// </summary>
        public PogTableInfo DBBrarovelGenerateBrarovelCopyObject(int from, int count)
        {
            PogTableInfo G_ptiReturnObject = new PogTableInfo(this.Table);

            G_ptiReturnObject.DBBrarovelColumnInfos = this.DBBrarovelColumnInfos;
            G_ptiReturnObject.DBBrarovelColumnNames = this.DBBrarovelColumnNames;
            G_ptiReturnObject.DBBrarovelColumnNamesCamel = this.DBBrarovelColumnNamesCamel;
            G_ptiReturnObject.SYNC.ColumnNames = this.SYNC.ColumnNames;
            G_ptiReturnObject.DBBrarovelDataTable = this.DBBrarovelDataTable.Clone();
            for (int i = from; i < DBBrarovelDataTable.Rows.Count; i++)
            {
                if (i >= from + count) { break; }
                // ImportRow copies the values and the row state into the new table.
                G_ptiReturnObject.DBBrarovelDataTable.ImportRow(DBBrarovelDataTable.Rows[i]);
            }
            return G_ptiReturnObject;

        }


        /// <summary>
        /// Appends each raw row of the given instance to this instance's raw table, filling only
        /// the columns in this.DBBrarovelColumnNames. The "evidioid" column takes the source row's
        /// TableName + "id" value. Every other column goes through SetDataReference with
        /// consEvidiotoBrarovel, which looks up the column type in DATA.DataTable, so
        /// DATA.DataTable must already contain those columns.
        /// </summary>
        public void DBBrarovelAddRowsFromThisTableToDBBrarovel(PogTableInfo _PogtableInfo)
        {

            foreach (DataRow drBrarovelData in _PogtableInfo.DBBrarovelDataTable.Rows)
            {
                DataRow target = DBBrarovelDataTable.NewRow();

                foreach (var kvpColumn in DBBrarovelColumnNames)
                {
                    string ColumnName = kvpColumn.Key;
                    if (ColumnName == DBISBrarovelIdKeyName())
                    {
                        SetDataReference(ref target, ColumnName, drBrarovelData[DBBrarovelPrimaryKeyName()].ToString());
                    }
                    else
                    {
                        SetDataReference(ref target, ColumnName, drBrarovelData, consEvidiotoBrarovel);
                    }
                }
                DBBrarovelDataTable.Rows.Add(target);
            }

        }

        /// <summary>
        /// Appends one activity row to this instance's raw table, so this instance must have the
        /// activity schema (eio_activityid, date, module, type, status, param, run, message). The
        /// error text goes into param as it is, not base64-encoded as in the order import, with
        /// status "3" and type "start_error".
        /// </summary>
        public void DBBrarovelCreateActivityRowsFromError(ref PogTableInfo _Activity, string sError)
        {
            DataRow activityData = DBBrarovelDataTable.NewRow();
            activityData["eio_activityid"] = "";// brarovel FASE 2 nebude brat IDko
            // The current time as a string, reformatted by formatDateTimeFromBrarovel2Custom with
            // the pattern yyyy-MM-dd HH:mm:ss; the other two arguments are passed exactly as they
            // are in the order-import method.
            activityData["date"] = EvraDor.Synchronizator.Classes.SGU.formatDateTimeFromBrarovel2Custom(DateTime.Now.ToString(), "0.0.0001 00:00:00", "2000-01-01", "{0:yyyy-MM-dd HH:mm:ss}"); ;
            activityData["module"] = "client_landator";
            activityData["type"] = "start_error";
            activityData["status"] = "3";
            activityData["param"] = sError;
            activityData["run"] = "2001-01-01";
            activityData["message"] = "";

            DBBrarovelDataTable.Rows.Add(activityData); ;

        }

        /// <summary>
        /// For each local order in _LocalSalesOrder.DATA.DataTable whose status is exactly "0",
        /// builds one XML document with the target table, callback names, a header and all its
        /// lines. The document is base64-encoded into a new activity row of type "tableline_import"
        /// with status "0", appended to this instance's raw table. Orders with any other status are
        /// skipped.
        /// </summary>
        public void DBBrarovelCreateActivityRowsFromLocalOrders(ref PogTableInfo _Activity, PogTableInfo _LocalSalesOrder, PogTableInfo _LocalSalesOrderLine)
        {

            foreach (DataRow drLocalSalesorder in _LocalSalesOrder.DATA.DataTable.Rows)
            {
                // drSalesorder eis_salesorderlocalid
                if (drLocalSalesorder["status"].ToString() == "0")
                {
                    // create activityData xml
                    string sParam = "";
                    // Changes the status in the in-memory DATA row, so a second call in the same
                    // run skips this order; the change lasts only if the caller writes
                    // _LocalSalesOrder's DATA table back.
                    drLocalSalesorder["status"] = 999;// oznaceni pro aktivitu v eio_task pro aktualizaci
                    sParam += "<data>";
                    // jmeno tabulky, kam se dany zaznam naimportuje 
                    sParam += "<table>eis_salesorder</table>";
                    sParam += "  <callback>";
                    sParam += "    <beforeheader>salesorder_checkID</beforeheader>";
                    sParam += "    <beforelines></beforelines>";
                    sParam += "    <afterline>salesorderline_updateID</afterline>";
                    sParam += "    <afterlines>salesorder_updateID</afterlines>";
                    sParam += "  </callback>";
                    sParam += "  <header>";

                    var vID = drLocalSalesorder["eis_salesorderlocalid"].ToString();
                    var sVoucherNr = drLocalSalesorder["vouchernr"].ToString();
                    var dDateCreated = drLocalSalesorder["datecreated"].ToString();
                    // Date fields are reduced to yyyy-MM-dd with formatDateTimeFromBrarovel2Custom
                    // before they go into the XML.
                    dDateCreated = EvraDor.Synchronizator.Classes.SGU.formatDateTimeFromBrarovel2Custom(dDateCreated, "0.0.0001 00:00:00", "2000-01-01", "{0:yyyy-MM-dd}");

                    var sCustomerId = drLocalSalesorder["eis_customerid"].ToString();
                    var dTotalAmountMst = drLocalSalesorder["totalamountmst"].ToString();
                    // Changes a decimal comma into a dot, so "1234,50" becomes "1234.50" in the
                    // XML; numeric values are inserted without XML escaping.
                    dTotalAmountMst = dTotalAmountMst.Replace(",", ".");
                    string sName = drLocalSalesorder["name"].ToString();
                    string sIco = drLocalSalesorder["ico"].ToString();
                    string sDic = drLocalSalesorder["dic"].ToString();
                    string sStreet = drLocalSalesorder["street"].ToString();
                    string sZipcode = drLocalSalesorder["zipcode"].ToString();
                    string sCity = drLocalSalesorder["city"].ToString();
                    string sCus_name = drLocalSalesorder["cus_name"].ToString();

                    string sCus_ico = drLocalSalesorder["cus_ico"].ToString();
                    string sCus_dic = drLocalSalesorder["cus_dic"].ToString();
                    string sCus_street = drLocalSalesorder["cus_street"].ToString();
                    string sCus_zipcode = drLocalSalesorder["cus_zipcode"].ToString();
                    string sCus_city = drLocalSalesorder["cus_city"].ToString();
                    string sCus_phone = drLocalSalesorder["cus_phone"].ToString();
                    string sCus_emai = drLocalSalesorder["cus_email"].ToString();

                    string sDel_name = drLocalSalesorder["del_name"].ToString();
                    string sDel_street = drLocalSalesorder["del_street"].ToString();
                    string sDel_zipcode = drLocalSalesorder["del_zipcode"].ToString();
                    string sDel_city = drLocalSalesorder["del_city"].ToString();

                    string sTotalAmountVatMst = drLocalSalesorder["totalamountvatmst"].ToString();
                    sTotalAmountVatMst = sTotalAmountVatMst.Replace(",", ".");
                    var sApproved = drLocalSalesorder["dateapproved"].ToString();
                    string sExtid = drLocalSalesorder["extid"].ToString();
                    string sNote = drLocalSalesorder["note"].ToString();

                    string sTofdID = drLocalSalesorder["eis_termofdeliveryid"].ToString();
                    string sTofpID = drLocalSalesorder["eis_termofpaymentid"].ToString();

                    string sVouchernrext = drLocalSalesorder["vouchernrext"].ToString();
                    string sOrdernr = drLocalSalesorder["ordernr"].ToString();

                    string dDateissued = drLocalSalesorder["dateissued"].ToString();
                    dDateissued = EvraDor.Synchronizator.Classes.SGU.formatDateTimeFromBrarovel2Custom(dDateissued, "0.0.0001 00:00:00", "2000-01-01", "{0:yyyy-MM-dd}");

                    var sUserID = drLocalSalesorder["eis_userid"].ToString();
                    var sPayment = drLocalSalesorder["datepay"].ToString();
                    var sDescription = drLocalSalesorder["description"].ToString();

                    // neukladaji se jelikoz eis_salesorder nema pole pro adresu -> muzu jenom je programove ulozit do poze noteint -> bude navazat callback akce
                    var sDeliveAddressID = drLocalSalesorder["eis_deliveryaddressid"].ToString();

                    // u promennych s externim id se tyto neukladaji, ale predavai se jako soucast akce aby se udelal callback
                    // nicmene u eis_salesorder je mozne doplnit tabulku o pole extid1 uektere bude hodnoty reprezentovat (pro dalsi vyuziti)
                    string deliveryaddressextid = drLocalSalesorder["deliveryaddressextid"].ToString();
                    string termofpaymentextid = drLocalSalesorder["termofpaymentextid"].ToString();
                    string termofdeliveryextid = drLocalSalesorder["termofdeliveryextid"].ToString();
                    string customerextid = drLocalSalesorder["customerextid"].ToString();
                    string userextid = drLocalSalesorder["userextid"].ToString();
                    string warehouseextid = drLocalSalesorder["warehouseextid"].ToString();


                    // The column list names the 33 header elements, in the same order they are
                    // appended below.
                    sParam += "    <column>vouchernr;datecreated;status;eis_companyid;eis_customerid;eis_currencyid;totalamountmst;name;ico;dic;street;zipcode;city;cus_name;cus_ico;cus_dic;cus_street;cus_zipcode;cus_city;cus_phone;cus_email;del_name;del_street;del_zipcode;del_city;totalamountvatmst;extid;note;eis_termofdeliveryid;eis_termofpaymentid;dateissued;eis_userid;noteint</column>";
                    // SecurityElement.Escape turns &, <, >, " and ' into XML entities, so "A&B" is
                    // written as "A&amp;B" and free text cannot break the element structure.
                    sParam += "    <vouchernr>" + System.Security.SecurityElement.Escape(sVoucherNr) + "</vouchernr>";
                    sParam += "    <datecreated>" + dDateCreated + "</datecreated>";
                    // Status, company and currency are written as the fixed values 1000, 1 and 1,
                    // whatever the local row holds.
                    sParam += "    <status>1000</status>";// <!--  zprocesováno (status na local agb_salesorder -> zaměněn za status) -->

                    sParam += "    <eis_companyid>1</eis_companyid>";
                    sParam += "    <eis_customerid>" + sCustomerId + "</eis_customerid>";
                    sParam += "    <eis_currencyid>1</eis_currencyid>";

                    sParam += "    <totalamountmst>" + dTotalAmountMst + "</totalamountmst>";
                    sParam += "    <name>" + System.Security.SecurityElement.Escape(sName) + "</name>";
                    sParam += "    <ico>" + System.Security.SecurityElement.Escape(sIco) + "</ico>";
                    sParam += "    <dic>" + System.Security.SecurityElement.Escape(sDic) + "</dic>";
                    sParam += "    <street>" + System.Security.SecurityElement.Escape(sStreet) + "</street>";
                    sParam += "    <zipcode>" + System.Security.SecurityElement.Escape(sZipcode) + "</zipcode>";
                    sParam += "    <city>" + System.Security.SecurityElement.Escape(sCity) + "</city>";

                    sParam += "    <cus_name>" + System.Security.SecurityElement.Escape(sCus_name) + "</cus_name>";
                    sParam += "    <cus_ico>" + System.Security.SecurityElement.Escape(sCus_ico) + "</cus_ico>";
                    sParam += "    <cus_dic>" + System.Security.SecurityElement.Escape(sCus_dic) + "</cus_dic>";
                    sParam += "    <cus_street>" + System.Security.SecurityElement.Escape(sCus_street) + "</cus_street>";
                    sParam += "    <cus_zipcode>" + System.Security.SecurityElement.Escape(sCus_zipcode) + "</cus_zipcode>";
                    sParam += "    <cus_city>" + System.Security.SecurityElement.Escape(sCus_city) + "</cus_city>";
                    sParam += "    <cus_phone>" + System.Security.SecurityElement.Escape(sCus_phone) + "</cus_phone>";
                    sParam += "    <cus_email>" + System.Security.SecurityElement.Escape(sCus_emai) + "</cus_email>";

                    sParam += "    <del_name>" + System.Security.SecurityElement.Escape(sDel_name) + "</del_name>";
                    sParam += "    <del_street>" + System.Security.SecurityElement.Escape(sDel_street) + "</del_street>";
                    sParam += "    <del_zipcode>" + System.Security.SecurityElement.Escape(sDel_zipcode) + "</del_zipcode>";
                    sParam += "    <del_city>" + System.Security.SecurityElement.Escape(sDel_city) + "</del_city>";

                    sParam += "    <totalamountvatmst>" + sTotalAmountVatMst + "</totalamountvatmst>";

                    sParam += "    <extid>" + System.Security.SecurityElement.Escape(sExtid) + "</extid>";
                    sParam += "    <note>" + System.Security.SecurityElement.Escape(sNote) + "</note>";
                    sParam += "    <eis_termofdeliveryid>" + sTofdID + "</eis_termofdeliveryid>";
                    sParam += "    <eis_termofpaymentid>" + sTofpID + "</eis_termofpaymentid>";
                    sParam += "    <dateissued>" + dDateissued + "</dateissued>";
                    sParam += "    <eis_userid>" + sUserID + "</eis_userid>";
                    // Packs the six external IDs as name:value pairs joined by "|", e.g.
                    // "customerextid:C1|termofdeliveryextid:|…", and escapes the whole string
                    // once.
                    sParam += "    <noteint>" + System.Security.SecurityElement.Escape("customerextid:" + customerextid + "|termofdeliveryextid:" + termofdeliveryextid + "|termofpaymentextid:" + termofpaymentextid + "|userextid:" + userextid + "|deliveryaddressextid:" + deliveryaddressextid + "|warehouseextid:" + warehouseextid) + "</noteint>";

                    sParam += "  </header>";
                    sParam += "  <lines>";
                    // Every order scans all lines and keeps those whose eis_salesorderlocalid text
                    // equals the order's ID, so the work grows with orders × lines.
                    foreach (DataRow drLocalSalesorderline in _LocalSalesOrderLine.DATA.DataTable.Rows)
                    {
                        if (drLocalSalesorderline["eis_salesorderlocalid"].ToString() == vID)
                        {
                            string sQuantity = drLocalSalesorderline["quantity"].ToString();
                            sQuantity = sQuantity.Replace(",", ".");
                            string sEis_productid = drLocalSalesorderline["eis_productid"].ToString();
                            string sEis_unitid = drLocalSalesorderline["eis_unitid"].ToString();
                            string sUnitpricemst = drLocalSalesorderline["unitpricemst"].ToString();
                            sUnitpricemst = sUnitpricemst.Replace(",", ".");
                            string sPricemst = drLocalSalesorderline["pricemst"].ToString();
                            sPricemst = sPricemst.Replace(",", ".");
                            string sPricevatmst = drLocalSalesorderline["pricevatmst"].ToString();
                            sPricevatmst = sPricevatmst.Replace(",", ".");

                            string sProductname = drLocalSalesorderline["productname"].ToString();
                            string sProductdescription = drLocalSalesorderline["productdescription"].ToString();
                            string sExtId = drLocalSalesorderline["extid"].ToString();
                            string sOrder = drLocalSalesorderline["order"].ToString();

                            string sEis_vatcodeid = drLocalSalesorderline["eis_vatcodeid"].ToString();
                            string sVat = drLocalSalesorderline["vat"].ToString();
                            sVat = sVat.Replace(",", ".");


                            string sproductextid = drLocalSalesorderline["productextid"].ToString();
                            string sunitextid = drLocalSalesorderline["unitextid"].ToString();
                            string svatcodeextid = drLocalSalesorderline["vatcodeextid"].ToString();

                            sParam += "<line>";
                            // The 15 names here match the line elements appended below, one for
                            // one and in the same order.
                            sParam += "  <column>quantity;eis_companyid;eis_productid;eis_unitid;unitpricemst;pricemst;pricevatmst;productname;productdescription;extid;order;eis_vatcodeid;productextid;vat;text01</column>";

                            sParam += "  <quantity>" + sQuantity + "</quantity>";
                            sParam += "  <eis_companyid>1</eis_companyid>";
                            sParam += "  <eis_productid>" + sEis_productid + "</eis_productid>";
                            sParam += "  <eis_unitid>" + sEis_unitid + "</eis_unitid>";
                            sParam += "  <unitpricemst>" + sUnitpricemst + "</unitpricemst>";
                            sParam += "  <pricemst>" + sPricemst + "</pricemst>";
                            sParam += "  <pricevatmst>" + sPricevatmst + "</pricevatmst>";
                            sParam += "  <productname>" + System.Security.SecurityElement.Escape(sProductname) + "</productname>";
                            sParam += "  <productdescription>" + System.Security.SecurityElement.Escape(sProductdescription) + "</productdescription>";
                            sParam += "  <extid>" + System.Security.SecurityElement.Escape(sExtId) + "</extid>";
                            sParam += "  <order>" + sOrder + "</order>";
                            sParam += "  <eis_vatcodeid>" + sEis_vatcodeid + "</eis_vatcodeid>";

                            sParam += "  <productextid>" + System.Security.SecurityElement.Escape(sproductextid) + "</productextid>";
                            sParam += "  <vat>" + sVat + "</vat>";
                            // Same name:value|… packing as noteint, here for the product, unit and
                            // VAT-code external IDs.
                            sParam += "  <text01>" + System.Security.SecurityElement.Escape("productextid:" + sproductextid + "|unitextid:" + sunitextid + "|vatcodeextid:" + svatcodeextid) + "</text01>";

                            sParam += "</line>";
                        }
                    }
                    sParam += "  </lines>";


                    // vlastni import dat  approved

                    sParam += "</data>";

                    DataRow activityData = DBBrarovelDataTable.NewRow();
                    activityData["eio_activityid"] = "";// brarovel FASE 2 nebude brat IDko
                    activityData["date"] = EvraDor.Synchronizator.Classes.SGU.formatDateTimeFromBrarovel2Custom(DateTime.Now.ToString(), "0.0.0001 00:00:00", "2000-01-01", "{0:yyyy-MM-dd HH:mm:ss}"); ;
                    activityData["module"] = "client_landator";
                    activityData["type"] = "tableline_import";
                    activityData["status"] = "0";
                    // The XML is stored base64-encoded through Functions.EncodeBase64, while the
                    // error activity stores its param as plain text.
                    activityData["param"] = Functions.EncodeBase64(sParam);
                    activityData["run"] = "2001-01-01";
                    activityData["message"] = "";
                    // This second assignment decides the stored message: the escaped customer
                    // name, " - ", then the unescaped voucher number, e.g. "ACME - V100".
                    activityData["message"] = System.Security.SecurityElement.Escape(sCus_name) + " - " + sVoucherNr;

                    DBBrarovelDataTable.Rows.Add(activityData); ;

                }
            }

        }

        /// <summary>
        /// For a non-zero direction and the column "content", decodes base64 text into a byte
        /// array. Otherwise, if the column of that name in DATA.DataTable is Int64, the source
        /// value is cast to string, cut at its first comma and converted to Int64. In all other
        /// cases the value is copied unchanged. DATA.DataTable must have a column named _key,
        /// otherwise the type lookup fails.
        /// </summary>
        void SetDataReference(ref DataRow _destination, string _key, DataRow _source, int _BrarovelToConsttype)
        {
            if ((_BrarovelToConsttype != consEvidiotoBrarovel) && (_key == "content"))
            {
                _destination[_key] = Convert.FromBase64String(_source[_key].ToString());
            }
            else
            {

                if (Type.GetTypeCode(DATA.DataTable.Columns[_key].DataType) == TypeCode.Int64)
                {
                    // The direct (string) cast requires the source cell to hold a string; any
                    // other stored type makes the cast throw.
                    string s1 = (string)_source[_key];
                    // The full value is parsed with the comma turned into a dot under
                    // InvariantCulture, only so it can be compared with the truncated integer.
                    Decimal dOrig = Convert.ToDecimal(s1.Replace(",", "."), CultureInfo.InvariantCulture);
                    if (s1.Contains(","))
                        s1 = s1.Substring(0, s1.IndexOf(","));


                    // Example: "12,50" is cut to "12" and stored as 12; "-3,7" becomes -3.
                    _destination[_key] = Convert.ToInt64(s1);


                    // "12,00" gives 12 and 12.00, which are equal, so nothing happens; "12,50"
                    // gives 12 and 12.50, which differ, so Debugger.Break is called.
                    if (dOrig != Convert.ToDecimal(_destination[_key]))
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                }
                else
                {
                    _destination[_key] = _source[_key];
                }
            }
        }
        /// <summary>
        /// Overload for a ready-made string value; it assigns it without any type or "content"
        /// handling.
        /// </summary>
        void SetDataReference(ref DataRow _destination, string _key, string _source)
        {
            _destination[_key] = _source;
        }
        /// <summary>
        /// Changes Table, and with it TableName and the raw primary-key name. Targets, SyncType,
        /// isActivationRequired and the names of the DataTables already created stay as they were
        /// set in the constructor.
        /// </summary>
        public void SetTableName(APP_TABLES _table)
        {
            Table = _table;
        }

        /// <summary>
        /// Doubles single quotes for string literals in DataTable.Select filters, e.g. "O'Neil"
        /// becomes "O''Neil"; null becomes "".
        /// </summary>
        static string EscapeFilterValue(string _value)
        {
            return (_value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Builds a new DATA row from a raw row. The source's own key column (TableName + "id") and
        /// "evidioid" both receive _sBrarovelID; every other DATA column goes through
        /// SetDataReference with consEvidiotoIS, so a "content" column is base64-decoded. _source
        /// must contain every column in DATA.ColumnNames.
        /// </summary>
        public void DBBrarovelCopyRowToDBIS(DataRow _source, string _sBrarovelID)
        {
            DataRow target = DATA.DataTable.NewRow();

            // jelikof je POG zpusob -> sloupce jsou cisla -> je nutne pouzit DATA.ColumnNames -> tedy jine serazeni
            foreach (var kvpColumn in DATA.ColumnNames)
            {
                string ColumnName = kvpColumn.Key;
                if (ColumnName == DBBrarovelPrimaryKeyName())
                {
                    target[ColumnName] = _sBrarovelID;
                }
                else
                    if (ColumnName == DBISBrarovelIdKeyName())
                {
                    target[ColumnName] = _sBrarovelID;
                }
                else
                {
                    SetDataReference(ref target, ColumnName, _source, consEvidiotoIS);
                }
            }
            DATA.DataTable.Rows.Add(target);
        }

        /// <summary>
        /// Takes the first DATA row whose key equals sISID and hashes it over DATA.ColumnNames; if
        /// no row matches, indexing [0] throws IndexOutOfRangeException.
        /// </summary>
        public string DBISGetRowMD5(string sISID)
        {
            return (Functions.DataRowToMD5(DATA.DataTable.Select(DBISPrimaryKeyName() + " = '" + EscapeFilterValue(sISID) + "'")[0], DATA.ColumnNames));
        }
        /// <summary>
        /// The lowercased column name is wrapped in backticks, which DataTable filter expressions
        /// accept as column-name delimiters. The method returns the evidioid of the first matching
        /// row, or throws an Exception naming the column and the value when nothing matches.
        /// </summary>
        public string DBISGetFirstBrarovelIdFromStringColumn(string sColumn, string sValue)
        {
            DataRow[] dr = DATA.DataTable.Select("`" + sColumn.ToLower() + "` = '" + EscapeFilterValue(sValue) + "'");
            if (dr.Count() > 0)
            {
                return dr[0]["evidioid"].ToString();
            }
            throw new Exception($"Nejsou data pro filtr sloupec {sColumn} hodnota {sValue}");
        }

        /// <summary>
        /// Updates in place the first DATA row whose IS key equals sISID; if there is no match,
        /// dra[0] throws.
        /// </summary>
        public void DBBrarovelUpdateRowToDBIS(DataRow _source, string _sBrarovelID, string sISID)
        {
            DateTime dt = DateTime.Now;
            DataRow[] dra = DATA.DataTable.Select(DBISPrimaryKeyName() + " = '" + EscapeFilterValue(sISID) + "'");
            var F_Time = (DateTime.Now - dt).Milliseconds.ToString();
            DataRow target = dra[0];

            // jelikof je POG zpusob -> sloupce jsou cisla -> je nutne pouzit DATA.ColumnNames -> tedy jine serazeni
            foreach (var kvpColumn in DATA.ColumnNames)
            {
                string ColumnName = kvpColumn.Key;
                // Copies every DATA column except the IS key and "evidioid", and only when the
                // stored object is not Equals to the source object, so a DBNull and "" count as
                // different.
                if (ColumnName != DBISPrimaryKeyName() && ColumnName != DBISBrarovelIdKeyName() && (!(target[ColumnName].Equals(_source[ColumnName]))))
                {
                    target[ColumnName] = _source[ColumnName];
                }
            }
        }

        /// <summary>
        /// Appends one SYNC bookkeeping row pairing a source ID and hash with an IS ID and hash; it
        /// does not check whether the evidioid is already there.
        /// </summary>
        public void DBSyncDataTableAddRow(string _BrarovelID, string _BrarovelMD5, string IsID, string IsMD5)
        {
            DataRow target = SYNC.DataTable.NewRow();
            target["evidioid"] = _BrarovelID;
            target["isid"] = IsID;
            target["evidiomd5"] = _BrarovelMD5;
            target["ismd5"] = IsMD5;
            SYNC.DataTable.Rows.Add(target);
        }

        /// <summary>
        /// Edits the first SYNC row with the given evidioid, which must exist or dra[0] throws.
        /// Each of the three fields is assigned only when its value differs.
        /// </summary>
        public void DBSyncDataTableEditRow(string _BrarovelID, string _BrarovelMD5, string IsID, string IsMD5)
        {
            DataRow[] dra = SYNC.DataTable.Select("evidioid = '" + EscapeFilterValue(_BrarovelID) + "'");
            DataRow target = dra[0];

            if (!target["isid"].Equals(IsID))
            {
                target["isid"] = IsID;
            }
            if (!target["evidiomd5"].Equals(_BrarovelMD5))
            {
                target["evidiomd5"] = _BrarovelMD5;
            }
            if (!target["ismd5"].Equals(IsMD5))
            {
                target["ismd5"] = IsMD5;
            }
        }
        /// <summary>
        /// Zmena 2025-07-21: pouziva se pri ziskavani XMLka do data setu BrarovelDataTable
        /// </summary>
        /// <param name="_xmlnode"></param>
        void CreateDataRowFromXmlNodeAddBrarovelMD5(XmlNode _xmlnode)
        {
            // Reads the id and hash attributes of an item node; if an attribute repeats, its last
            // value wins.
            XmlAttributeCollection attrCol = _xmlnode.Attributes;
            string sHash = "";
            string sId = "";

            for (int j = 0; j < attrCol.Count; ++j)
            {
                if (attrCol[j].Name == "hash")
                {
                    sHash = attrCol[j].Value;
                }
                if (attrCol[j].Name == "id")
                {
                    sId = attrCol[j].Value;
                }
            }
            // The hash is stored only when both attributes are non-empty, and AddOrReplace is used
            // so that re-reading a row updates its hash instead of raising -17. Example: <item
            // id="5" hash="h"> sets DBBrarovelMD5["5"] = "h".
            if (sHash.Length > 0 && sId.Length > 0)
            {

                DBBrarovelMD5AddOrReplace(sId, sHash);
            }
        }
        /// <summary>
        /// Creates one row in DBBrarovelDataTable from an XML item node, records the node's id/hash
        /// attributes in DBBrarovelMD5 and returns the added row. The outer loop runs once per SYNC
        /// column and repeats the same assignments each time; if SYNC.ColumnNames is empty, the row
        /// is added with no values set.
        /// </summary>
        public DataRow CreateDataRowFromXmlNode(XmlNode _xmlnode, int iFunction)
        {

            /*
             xmlnode obsahuje data z XML file získaný z fce SelectTable
            
             new System.Xml.XmlElement()
             [item id|]]ID pro xml file :task_Id, eis_contactid
                 text
                 row sloupce
                 
            Funkce
                categoryId  param1 param2   description                         Rozlišení algoritmu funkce
                0           table               select from table (with cols)  TableName and ColumnList
                1           table   condition   select from table           still thinking ...
             
             
             */
            DataRow drNewRow = DBBrarovelDataTable.NewRow();


            foreach (KeyValuePair<string, int> kvpValuePair in SYNC.ColumnNames)
            {
                XmlNodeList _items = _xmlnode.ChildNodes;
                // a ulozim si znama MD5 pro RAW data z XML
                CreateDataRowFromXmlNodeAddBrarovelMD5(_xmlnode);

                switch (iFunction)
                {
                    case (0):
                        for (int i = 0; i < _items.Count; i++)
                        {
                            // Only child elements with content are converted; an element such as
                            // <note/> takes the else branch and gets "".
                            if (!object.Equals(_items[i].FirstChild, null))
                            {
                                // The element name must be a camel-case name registered through
                                // AddColumn; its column number leads to the real column name and
                                // declared type.
                                if (DBBrarovelColumnNamesCamel.ContainsKey(_items[i].Name))
                                {
                                    // DATE and DATETIME text is parsed by formatDateTime and
                                    // stored through ToString; a parse failure reports -51
                                    // together with the text it could not convert.
                                    if (DBBrarovelColumnInfos[DBBrarovelColumnNamesCamel[_items[i].Name]].ColumnDataType == "DATETIME" || DBBrarovelColumnInfos[DBBrarovelColumnNamesCamel[_items[i].Name]].ColumnDataType == "DATE")
                                    {
                                        string s = _items[i].FirstChild.InnerText;
                                        try
                                        {
                                            drNewRow[DBBrarovelColumnInfos[DBBrarovelColumnNamesCamel[_items[i].Name]].ColumnName] = EvraDor.Synchronizator.Classes.SGU.formatDateTime(s).ToString();
                                        }
                                        catch (Exception e)
                                        {
                                            ErrorCodes.RaiseExeption(-51, e.Message + " Nelze naformatovat jako datum string " + s);
                                        }
                                    }
                                    else if (DBBrarovelColumnInfos[DBBrarovelColumnNamesCamel[_items[i].Name]].ColumnDataType == "DECIMAL")
                                    {
                                        // Turns the decimal point into a comma, so "12.5" is
                                        // stored as "12,5"; SetDataReference and the order XML
                                        // later do the reverse.
                                        drNewRow[DBBrarovelColumnInfos[DBBrarovelColumnNamesCamel[_items[i].Name]].ColumnName] = _items[i].FirstChild.InnerText.Replace('.', ',');
                                    }
                                    else
                                    {
                                        drNewRow[DBBrarovelColumnInfos[DBBrarovelColumnNamesCamel[_items[i].Name]].ColumnName] = _items[i].FirstChild.InnerText;
                                    }

                                }
                                else
                                {
                                    ErrorCodes.RaiseExeption(-25, "Neexistuje jmeno sloupce ve slovniku Camel Nnzvu " + _items[i].Name);
                                }
                            }
                            else
                            {
                                // The empty-element path looks up the name without a ContainsKey
                                // check, so an unregistered empty element throws
                                // KeyNotFoundException instead of reporting -25.
                                drNewRow[DBBrarovelColumnInfos[DBBrarovelColumnNamesCamel[_items[i].Name]].ColumnName] = "";
                            }

                        }
                        break;
                    // Function 1 does nothing, so the row is added with no values.
                    case (1):
                        break;

                    default:
                        // Vypsat chybovou hlášku, že není konstanta pro vybrané Function v Case větvi!
                        ErrorCodes.RaiseExeption(-28, "Neznama funkce pro komunikaci s evidiem");
                        break;


                }

            }
            // The row is added to the table before it is returned, so callers get a row that
            // already belongs to it.
            DBBrarovelDataTable.Rows.Add(drNewRow);

            return drNewRow;
        }
        /// <summary>
        /// Builds an &lt;item&gt; element with one child element per column, named after the column
        /// caption. The first column's value becomes the id attribute and the first child, but only
        /// when it is non-empty; otherwise it is left out entirely. Other columns are always
        /// written, with empty text when empty. Example: eis_userid "4", name "Ann" gives &lt;item
        /// id="4"&gt;&lt;eis_userid&gt;4&lt;/eis_userid&gt;&lt;name&gt;Ann&lt;/name&gt;&lt;/item&gt;.
        /// The element is returned without being attached to xmldoc.
        /// </summary>
        public XmlElement CreateXmlElementFromDataRow(ref XmlDocument xmldoc, DataRow _datarow)
        {

            XmlElement p = xmldoc.CreateElement("", "item", "");
            XmlElement elem;
            XmlText text;

            for (int j = 0; j < _datarow.Table.Columns.Count; j++)
            {
                var columnname = _datarow.Table.Columns[j].Caption;
                var columnValue = _datarow[columnname].ToString();
                if (j == 0)
                {
                    if (columnValue.Length > 0)
                    {
                        p.SetAttribute("id", columnValue);

                        elem = xmldoc.CreateElement("", columnname, "");
                        text = xmldoc.CreateTextNode(columnValue);
                        elem.AppendChild(text);  //<NazevTabulky>RAW_RaceTrace</NazevTabulky>
                        p.AppendChild(elem);
                    }
                }
                else
                {
                    elem = xmldoc.CreateElement("", columnname, "");
                    if (columnValue.Length > 0)
                    {
                        text = xmldoc.CreateTextNode(columnValue);
                    }
                    else
                    {
                        text = xmldoc.CreateTextNode(""); // pripadny test dale - zakladni info - py tu priazn krajniho stuplete
                    }
                    elem.AppendChild(text);  //<NazevTabulky>RAW_RaceTrace</NazevTabulky>
                    p.AppendChild(elem);
                }

            }
            return p;

        }
        /// <summary>
        /// The key is the column registered as number 0 in SYNC.ColumnInfos, not the first column
        /// of the loaded DataTable.
        /// </summary>
        public string DBSyncPrimaryKeyName() { return DBPrimaryKeyName(SYNC.ColumnInfos); }
        /// <summary>
        /// The key is the column registered as number 0 in DATA.ColumnInfos; DBISMD5Actualize and
        /// the row lookups by IS ID depend on it.
        /// </summary>
        public string DBISPrimaryKeyName() { return DBPrimaryKeyName(DATA.ColumnInfos); }
        /// <summary>
        /// Metoda je potrebna proto,ze ne vsechny tabulky db evidia maji primary key in atezatabulky sysfiles nejsou ve hvaru TABLEIDID
        /// </summary>
        /// <returns></returns>
        public string DBBrarovelPrimaryKeyName()
        {
            // Table eis_customer gives "eis_customerid"; sysfiles is the only table that gets the
            // fixed name "sysfilesId".
            if (TableName == "sysfiles")
            {
                return "sysfilesId";
            }
            else
            {
                return TableName + "id";
            }
        }

        // ID v IS neni primary key...
        public string DBISBrarovelIdKeyName()
        {
            // The same fixed name appears as the literal "evidioid" in the SYNC row methods, the
            // translation rebuilds and DBISGetFirstBrarovelIdFromStringColumn.
            return "evidioid";
        }

        /// <summary>
        /// Looks up the key 0 and not the lowest key, so if columns were registered as 1..n a
        /// non-empty dictionary throws KeyNotFoundException; an empty one reports -45.
        /// </summary>
        string DBPrimaryKeyName(Dictionary<int, PogTableColumn> _Columninfos)
        {
            if (_Columninfos.Count > 0)
            {
                return _Columninfos[0].ColumnName;
            }
            else
            {
                ErrorCodes.RaiseExeption(-45);
                return "";
            }
        }

        public string DBISPrimaryKeyDataTypeAndFormat() { return PrimaryKeyDataTypeAndFormat(DATA.ColumnInfos); }
        public string DBSyncPrimaryKeyDataTypeAndFormat() { return PrimaryKeyDataTypeAndFormat(SYNC.ColumnInfos); }

        /// <summary>
        /// Joins the declared type and format of column number 0 with no separator; with no columns
        /// it reports -6 and returns "" if that call returns.
        /// </summary>
        string PrimaryKeyDataTypeAndFormat(Dictionary<int, PogTableColumn> _Columninfos)
        {
            if (_Columninfos.Count > 0)
            {
                return _Columninfos[0].ColumnDataType + _Columninfos[0].ColumnDataFormat;
            }
            else
            {
                ErrorCodes.RaiseExeption(-6); // V datovem RAW ze zdrojoveho systemu je prvni sloupec vzdy ID (staci tedy, kdyz tato hlaska nebude, neoservuje dany stav)
                return "";
            }
        }

        /// <summary>
        /// Strict add: an ID that is already present reports -17 and its old hash stays.
        /// </summary>
        public void DBBrarovelMD5Add(string sRowID, string sBrarovelMD5)
        {
            if (!DBBrarovelMD5.ContainsKey(sRowID))
            {
                DBBrarovelMD5.Add(sRowID, sBrarovelMD5);
            }
            else
            {
                ErrorCodes.RaiseExeption(-17, "Pokus pridat MD5 pro radek, ktery jiz existuje");
            }

        }

        /// <summary>
        /// Overwrite variant: a new ID is added, and an existing ID gets the new hash.
        /// </summary>
        public void DBBrarovelMD5AddOrReplace(string sRowID, string sBrarovelMD5)
        {
            if (!DBBrarovelMD5.ContainsKey(sRowID))
            {
                DBBrarovelMD5.Add(sRowID, sBrarovelMD5);
            }
            else
            {
                DBBrarovelMD5[sRowID] = sBrarovelMD5;
            }

        }
        /// <summary>
        /// Related tables in the order they were added; there is no duplicate check, and the
        /// constructor creates both lists.
        /// </summary>
        public List<APP_TABLES> ChildTables;
        public List<APP_TABLES> ParentTables;

        public void AddChildTable(APP_TABLES tTable)
        {
            ChildTables.Add(tTable);
        }

        public void AddPArentTable(APP_TABLES sTable)
        {
            ParentTables.Add(sTable);
        }

        /// <summary>
        /// First appends a placeholder row to DBBrarovelDataTable, with every SYNC column set to
        /// the literal "kostanta", then stores _datarow under _id. The placeholder is appended
        /// before the id check, so it is added even when the id is a duplicate (-17).
        /// DBBrarovelDataTable must have every SYNC column name.
        /// </summary>
        public void AddDataRow(int _id, PogTableDataRow _datarow)
        {
            DataRow drTable = DBBrarovelDataTable.NewRow();
            foreach (string ColumnName in this.SYNC.ColumnNames.Keys)
            {
                drTable[ColumnName] = "kostanta";
            }
            this.DBBrarovelDataTable.Rows.Add(drTable);

            if (!DataRows.ContainsKey(_id))
            {
                DataRows.Add(_id, _datarow);
            }
            else
            {
                ErrorCodes.RaiseExeption(-17, "Pokud přidat řádek s daty s id, které již existuje");
            }
        }

        /// <summary>
        /// Registers one column in one of three dictionary sets: raw when _Type is
        /// mSync.constiDBBrarovel, DATA when it is mSync.constiDBIS, and SYNC for any other value.
        /// Example: ("eisCustomerId", "eis_customerid", 0, "int", "", constiDBBrarovel) adds a
        /// String DataColumn and maps both names to 0 and 0 to its info.
        /// </summary>
        public void AddColumn(string _ColumnNameCamel, string _ColumnName, int _ColumnNumber, string _DataType, string _DataFormat, int _Type)
        {
            // The DataColumn type is System.String for every _DataType, including "int"; the
            // declared type is kept only in PogTableColumn.
            Type typ = System.Type.GetType("System.String");
            switch (_DataType)
            {
                case "int":
                    typ = System.Type.GetType("System.String");
                    break;
                default:
                    break;
            }

            // Only the raw view gets a real DataColumn here; the DATA and SYNC DataTables take
            // their columns from the table that replaces them on read.
            if (_Type == mSync.constiDBBrarovel)
            {
                DataColumn dcColumn = new DataColumn(_ColumnName, typ);
                if (!this.DBBrarovelDataTable.Columns.Contains(_ColumnName))
                {
                    this.DBBrarovelDataTable.Columns.Add(dcColumn);
                }
                else
                {
                    ErrorCodes.RaiseExeption(-19, "Sloupec uz v datasetu existuje");
                }
            }

            Dictionary<string, int> dCN = new Dictionary<string, int>();
            Dictionary<string, int> dCNC = new Dictionary<string, int>();
            Dictionary<int, PogTableColumn> dCI = new Dictionary<int, PogTableColumn>();
            if (_Type == mSync.constiDBBrarovel)
            {
                dCN = this.DBBrarovelColumnNames;
                dCNC = this.DBBrarovelColumnNamesCamel;
                dCI = this.DBBrarovelColumnInfos;
            }
            else if (_Type == mSync.constiDBIS)
            {
                dCN = this.DATA.ColumnNames;
                dCNC = this.DATA.ColumnNamesCamel;
                dCI = this.DATA.ColumnInfos;
            }
            else
            {
                dCN = this.SYNC.ColumnNames;
                dCNC = this.SYNC.ColumnNamesCamel;
                dCI = this.SYNC.ColumnInfos;
            }


            // Names and numbers must both be unique in each dictionary; each clash reports its own
            // code (-1, -2, -21, -22, -4). If the error call returns, Dictionary.Add still throws
            // on a repeated key, but a repeated number used as a value is accepted.
            if (dCN.ContainsKey(_ColumnName))
            {
                ErrorCodes.RaiseExeption(-1);
            }
            if (dCN.ContainsValue(_ColumnNumber))
            {
                ErrorCodes.RaiseExeption(-2);
            }
            dCN.Add(_ColumnName, _ColumnNumber);

            if (dCNC.ContainsKey(_ColumnNameCamel))
            {
                ErrorCodes.RaiseExeption(-21);
            }
            if (dCNC.ContainsValue(_ColumnNumber))
            {
                ErrorCodes.RaiseExeption(-22);
            }
            dCNC.Add(_ColumnNameCamel, _ColumnNumber);

            if (dCI.ContainsKey(_ColumnNumber))
            {
                ErrorCodes.RaiseExeption(-4);
            }
            dCI.Add(_ColumnNumber, new PogTableColumn(_ColumnName, _DataType, _DataFormat));


        }

        /// <summary>
        /// Stores the caller's list itself, not a copy; a repeated index name reports -3, and if
        /// that call returns, Add throws.
        /// </summary>
        public void AddIndex(string _IndexName, List<string> _List)
        {
            if (this.Indexes.ContainsKey(_IndexName))
            {
                ErrorCodes.RaiseExeption(-3);
            }
            Indexes.Add(_IndexName, _List);

        }

    }
}
