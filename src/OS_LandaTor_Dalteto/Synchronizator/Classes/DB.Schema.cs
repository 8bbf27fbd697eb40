using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using System.Windows;
using EvraDor.G;
using static EvraDor.Synchronizator.Classes.SG;
using SE = EvraDor.Synchronizator.Classes.SE;
using DI = EvraDor.DI.DI;
using EvraDor.E;
using Microsoft.Data.Sqlite;
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;
using EvraDor.ViewModels;
using EvraDor.Synchronizator.Models;
using EvraDor.HUB;
using System.Security.Cryptography;
using Sentry;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public static partial class DB
    {
        #region Validate Tables

        /// <summary>
        /// Pokud tabulka nexistuje vzniká základ
        /// ID primarni klic
        /// </summary>
        /// <param name="_mode"></param>
        /// <param name="pti"></param>
        /// <param name="SQL"></param>
        /// <returns></returns>
        private static int SQLiteValidateTable_CreteTableIFNotExist(
            SE.ValidatorMode _mode,
            PogTableInfo pti,
            ref string SQL)
        {
            // The switch picks the connection, key column name and key type text from the DATA or
            // SYNC part of pti; any other mode leaves _dbCon null and both strings empty.
            SqliteConnection _dbCon = null;
            string sIdColumn = "";
            string colDatatype = "";
            switch (_mode)
            {
                case SE.ValidatorMode.DATA:
                    {
                        _dbCon = DBSelector(pti.DATA_Target);
                        sIdColumn = pti.DBISPrimaryKeyName();
                        colDatatype = pti.DBISPrimaryKeyDataTypeAndFormat();
                        break;
                    }
                case SE.ValidatorMode.SYNC:
                    {
                        _dbCon = DBSelector(pti.SYNC_Target);
                        sIdColumn = pti.DBSyncPrimaryKeyName();
                        colDatatype = pti.DBSyncPrimaryKeyDataTypeAndFormat();
                        break;
                    }
                default:
                    break;
            }
            //pro debugování
            int debugvalue = 0;

            //Pokud v databazi neexistuje tabulka

            SQL = "SELECT name FROM sqlite_master WHERE type='table' AND name='" + pti.TableName + "'";
            bool Exists_TABLE = false;
            // Any row returned from sqlite_master means the table exists; the same command object
            // is reused below for CREATE TABLE.
            SqliteCommand cmd = new SqliteCommand(SQL, _dbCon);
            DbDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                Exists_TABLE = true;
            }
            dr.Close();

            if (!Exists_TABLE)
            {
                debugvalue++;
                // A key type of "int(11)" becomes INTEGER PRIMARY KEY AUTOINCREMENT, and any other
                // type text goes into the DDL as given. Example: key "id" with "int(11)" on table
                // t gives CREATE TABLE `t` ( `id` INTEGER PRIMARY KEY AUTOINCREMENT);
                switch (colDatatype)
                {
                    case "int(11)":
                        SQL = "CREATE TABLE `" + pti.TableName + "` ( `" + sIdColumn + "` INTEGER PRIMARY KEY AUTOINCREMENT);";
                        break;
                    default:
                        SQL = "CREATE TABLE `" + pti.TableName + "` ( `" + sIdColumn + "` " + colDatatype + " PRIMARY KEY);";
                        break;
                }

                cmd.CommandText = SQL;
                cmd.ExecuteNonQuery();
            }
            // Returns 1 when the table was created and 0 when it already existed;
            // SQLiteValidateTable adds this to its count of schema changes.
            return debugvalue;
        }

        private static Dictionary<string, string> SQLiteValidateTable_GetExistingColumnsOfTable(
            SE.ValidatorMode _mode,
            ref string SQL,
            PogTableInfo pti)
        {
            SQL = "pragma table_info('" + pti.Table + "')";
            SqliteConnection _dbCon = DBSelector(_mode,pti);
            SqliteDataReader data = new SqliteCommand(SQL, _dbCon).ExecuteReader();

            Dictionary<string, string> ExistingColumns = new Dictionary<string, string>();


            while (data.Read())
            {
                string sColumn = data["name"].ToString().Trim();
                string sDatatype = data["type"].ToString().Trim();
                // Names and types are trimmed before storing, and a column name seen twice throws
                // NotImplementedException.
                if (!ExistingColumns.ContainsKey(sColumn))
                {
                    ExistingColumns.Add(sColumn, sDatatype);
                }
                else
                {
                    throw new NotImplementedException();
                }
            }

            data.Close();
            return ExistingColumns;
        }

        /// <summary>
        /// Compares the required columns of the mode's column set with those in the table. A type
        /// mismatch or a column the model does not list leads to one drop and recreate. Then each
        /// required column still absent is added with its own ALTER TABLE, and the number of ALTERs
        /// is returned.
        /// </summary>
        private static int SQLiteValidateTable_AddColumnsIfNotExistDropAndRecreateDatabaseIfExistWithDiferentDatatypeOrColumnsForDelete(
            SE.ValidatorMode _mode,
            ref string SQL,
            PogTableInfo _tableInfo)
        {
            int debugvalue = 0;
            Dictionary<string, string> ExistingColumns = SQLiteValidateTable_GetExistingColumnsOfTable(_mode, ref SQL, _tableInfo);

            //promìná která rozhodne o obnovení tabulky z cloudu
            bool PerformDropAndCreateTable = false;

            //sloupce které jsou za požadovanymi
            Dictionary<int, PogTableColumn> RequiredColumns = new Dictionary<int, PogTableColumn>();
            //Dictionary klic colname, index v db columnById
            Dictionary<string, int> RequiredColumnsFromModelSDK_PROPERTY_NAME = new Dictionary<string, int>();
            // Any mode other than SYNC uses the DATA column set.
            switch (_mode)
            {
                case SE.ValidatorMode.SYNC:
                    {
                        RequiredColumns = _tableInfo.SYNC.ColumnInfos;
                        RequiredColumnsFromModelSDK_PROPERTY_NAME = _tableInfo.SYNC.ColumnNames;
                        break;
                    }
                default:
                    {
                        RequiredColumns = _tableInfo.DATA.ColumnInfos;
                        RequiredColumnsFromModelSDK_PROPERTY_NAME = _tableInfo.DATA.ColumnNames;
                        break;
                    }
            }

            foreach (PogTableColumn pti_tableColumn in RequiredColumns.Values)
            {
                string ColumnName = pti_tableColumn.ColumnName;
                string ColumnTypeAdFormat = pti_tableColumn.ColumnDataType + pti_tableColumn.ColumnDataFormat;
                if (ExistingColumns.ContainsKey(ColumnName))
                {
                    if (ExistingColumns[ColumnName] != ColumnTypeAdFormat)
                    {
                        // The int(11) key is created as INTEGER, so this pair counts as a match;
                        // without the skip that column would trigger a drop on every run.
                        if (ExistingColumns[ColumnName] == "INTEGER" && ColumnTypeAdFormat == "int(11)")
                        {
                            continue;
                        }
                        PerformDropAndCreateTable = true;
                        break;
                    }
                }
            }

            // Extra columns are removed by rebuilding the table: any column in the table whose
            // name is not a key of the model's ColumnNames forces the drop.
            if (!PerformDropAndCreateTable)
            {
                //úplně zde prochazíme soupis sloupců které tabulka obsahuje
                foreach (string sExistingColumnInLocalDb in ExistingColumns.Keys)
                {
                    if (!RequiredColumnsFromModelSDK_PROPERTY_NAME.ContainsKey(sExistingColumnInLocalDb))
                    {
                        PerformDropAndCreateTable = true;
                        break;
                    }
                }
            }

            // The rebuild discards all stored rows, and it replaces ExistingColumns so that the
            // loop below adds back every required column except the key.
            if (PerformDropAndCreateTable)
            {
                SQLiteValidateTable_DropAndCreateTable(_mode,
                    _tableInfo,
                    ref SQL,
                    ref ExistingColumns);
            }

            SqliteConnection _dbCon = DBSelector(_mode, _tableInfo);
            foreach (PogTableColumn pti_tableColumn in RequiredColumns.Values)
            {
                string ColumnName = pti_tableColumn.ColumnName;
                string ColumnTypeAdFormat = pti_tableColumn.ColumnDataType + pti_tableColumn.ColumnDataFormat;

                if (!ExistingColumns.ContainsKey(ColumnName))
                {
                    debugvalue++;

                    // Example: column name of type varchar(50) on table t gives ALTER TABLE `t`
                    // ADD `name` varchar(50);
                    SQL = "ALTER TABLE `" +  _tableInfo.TableName  + "` ADD `" + ColumnName +
                          "` " + ColumnTypeAdFormat + ";";

                    new SqliteCommand(SQL, _dbCon).ExecuteNonQuery();
                }
            }

            return debugvalue;
        }

        /// <summary>
        /// Drops and recreates the table with only its key column, following the same key rules as
        /// SQLiteValidateTable_CreteTableIFNotExist. DROP and CREATE are joined by ';' into one
        /// command text and run by a single ExecuteNonQuery. A mode other than DATA or SYNC leaves
        /// the key name and type empty. Always returns 1.
        /// </summary>
        private static int SQLiteValidateTable_DropAndCreateTable(
            SE.ValidatorMode _mode,
            PogTableInfo pti,
            ref string SQL,
            ref Dictionary<string, string> ExistingColumns)
        {
            string sIdColumn = "";
            string colDatatype = "";
            switch (_mode)
            {
                case SE.ValidatorMode.DATA:
                    {
                        sIdColumn = pti.DBISPrimaryKeyName();
                        colDatatype = pti.DBISPrimaryKeyDataTypeAndFormat();
                        break;
                    }
                case SE.ValidatorMode.SYNC:
                    {
                        sIdColumn = pti.DBSyncPrimaryKeyName();
                        colDatatype = pti.DBSyncPrimaryKeyDataTypeAndFormat();
                        break;
                    }
            }
            //debug statistika
            int debugvalue = 0;

            debugvalue++;
            switch (colDatatype)
            {
                case "int(11)":
                    SQL = "DROP TABLE `" + pti.TableName + "`" +
                    ";CREATE TABLE `" + pti.TableName + "` ( `" + sIdColumn + "` INTEGER PRIMARY KEY AUTOINCREMENT);";
                    break;
                default:
                    SQL = "DROP TABLE `" + pti.TableName + "`" +
                   ";CREATE TABLE `" + pti.TableName + "` ( `" + sIdColumn + "` " + colDatatype + " PRIMARY KEY);";
                    break;
            }

            SqliteConnection _dbCon = DBSelector(_mode, pti);

            new SqliteCommand(SQL, _dbCon)
                .ExecuteNonQuery();
            // Because ExistingColumns is passed by ref, the caller now sees the table as holding
            // only the key with its configured type text.
            ExistingColumns = new Dictionary<string, string>();
            ExistingColumns.Add(sIdColumn, colDatatype);
            return debugvalue;
        }

        /// <summary>
        /// Ziska informace o indexech v databazi
        /// </summary>
        /// <param name="_mode"></param>
        /// <param name="pti"></param>
        /// <returns></returns>
        public static Dictionary<string, bool> getIndexes(SE.ValidatorMode _mode, PogTableInfo pti)
        {
            Dictionary<string, bool> indexes = new Dictionary<string, bool>();

            DataTable pragma_index_list =
                    dbGetDataTable(DBSelector(_mode,pti),
                    new string[] { "PRAGMA INDEX_LIST('" + pti.TableName + "')" });

            foreach (DataRow pragma_index_list_row in pragma_index_list.Rows)
            {
                indexes.Add(pragma_index_list_row[1].ToString(), false);
            }

            return indexes;
        }

        /// <summary>
        /// Entry point for one table. The order matters: the table must exist before its columns
        /// are read, and columns must exist before indexes on them are made. The index list is read
        /// after any rebuild, since dropping a table also drops its indexes. Returns the sum of the
        /// counts from the two schema steps.
        /// </summary>
        public static int SQLiteValidateTable(SE.ValidatorMode _mode, PogTableInfo _tableInfo)
        {
            int debugvalue = 0;
            string SQL = "";
            try
            {
                debugvalue += SQLiteValidateTable_CreteTableIFNotExist(_mode, _tableInfo, ref SQL);
                debugvalue += SQLiteValidateTable_AddColumnsIfNotExistDropAndRecreateDatabaseIfExistWithDiferentDatatypeOrColumnsForDelete(_mode, ref SQL, _tableInfo);

                Dictionary<string, bool> indexes = getIndexes(_mode, _tableInfo);
                string tableName = _tableInfo.TableName;

                // Index names are "index" + table + column text; for example, table x with column
                // isid gives "indexxisid". SYNC tables get unique indexes on dbcnProd_IdProd and
                // on isid.
                if (_mode == SE.ValidatorMode.SYNC)
                {
                    checkIndex(_mode, _tableInfo, "index" + tableName + dbcnProd_IdProd, dbcnProd_IdProd, indexes);
                    checkIndex(_mode, _tableInfo, "index" + tableName + "isid", "isid", indexes);
                }
                else if (_mode == SE.ValidatorMode.DATA)
                {
                    // DATA tables always get a unique index on the column named table name + "id".
                    // They also get indexes on dbcnProd_IdProd and C_eis_proudct_ExtId unless the
                    // table is named in the matching list below.
                    checkIndex(_mode, _tableInfo, "index" + tableName + "id", tableName + "id", indexes);

                    //tabulky bez indexu na id z informacniho systemu
                    string[] tablesWithoutProdIdIndex =
                    {
                        "eis_salesorderlocal",
                        "eis_salesorderlinelocal",
                        "agb_osdatalocal",
                        "eio_activity",
                        "agb_osnedodanezbozilocal"
                    };
                    if (!tablesWithoutProdIdIndex.Contains(tableName))
                    {
                        checkIndex(_mode, _tableInfo, "index" + tableName + dbcnProd_IdProd, dbcnProd_IdProd, indexes);
                    }

                    //tabulky bez indexu na extid
                    string[] tablesWithoutExtIdIndex =
                    {
                        "agb_oskontakty",
                        "agb_vrnpodpora",
                        "agb_osdatalocal",
                        "agb_oskalendar",
                        "eio_activity",
                        "sysfiles",
                        "agb_osnedodanezbozilocal",
                        "agb_osconfig"
                    };
                    if (!tablesWithoutExtIdIndex.Contains(tableName))
                    {
                        checkIndex(_mode, _tableInfo, "index" + tableName + C_eis_proudct_ExtId, C_eis_proudct_ExtId, indexes);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above breaks into an attached debugger and is then
                // thrown again as a plain Exception that carries only the original message text.
                Debugger.Break();
                throw new Exception("Neznama chyba " + ex.Message);
            }
            return debugvalue;
        }

        /// <summary>
        /// Creates a unique index only when its name is not among those read by getIndexes; the
        /// dictionary is not updated here. A unique index cannot be built while rows repeat a value
        /// in that column, and such an error reaches the catch in SQLiteValidateTable.
        /// </summary>
        private static void checkIndex(
            SE.ValidatorMode _mode,
            PogTableInfo pti,
            string sIndexName,
            string sOnString,
            Dictionary<string, bool> dctIndexes)
        {
            if (!dctIndexes.ContainsKey(sIndexName))
            {
                SqliteConnection _dbCon = DBSelector(_mode, pti);
                new SqliteCommand("create unique index " + sIndexName + " on " + pti.TableName + " (" + sOnString + ");", _dbCon)
                    .ExecuteNonQuery();
            }
        }

        #endregion

        #region Connections

        /// <summary>
        /// Opens the two individual connections and keys both with Private.DBPassword. When
        /// DisableConnection is set nothing opens, yet true is returned. Any exception returns
        /// false, and a connection opened before the failure stays open.
        /// </summary>
        public static bool connectAdminDBs()
        {
            try
            {
                if (!DisableConnection)
                {
                    dbConSyncINDIVIDUAL = new SqliteConnection(OS_Konfigurace.Sync_Individual.getDBConnectionstring());
                    dbConSyncINDIVIDUAL.Open();
                    SetPassword(dbConSyncINDIVIDUAL, OS_Konfigurace.Private.DBPassword);
                    dbConData_INDIVIDUAL = new SqliteConnection(OS_Konfigurace.Private_Individual.getDBConnectionstring());
                    dbConData_INDIVIDUAL.Open();
                    SetPassword(dbConData_INDIVIDUAL, OS_Konfigurace.Private.DBPassword);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Closes the connection that ConnectDBs created; if the field is still null the exception
        /// is caught and false is returned.
        /// </summary>
        public static bool disconnectprivateDB()
        {
            try
            {
                dbConPrivate.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool connectprivateDB()
        {
            try
            {
                dbConPrivate.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Closes both individual connections in turn; if the first Close throws, the second is not
        /// attempted and false is returned.
        /// </summary>
        public static bool disconnectAdminDBs()
        {
            try
            {
                dbConSyncINDIVIDUAL.Close();
                dbConData_INDIVIDUAL.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

    
        /// <summary>
        /// Opens the private, public and sync connections in that order, each keyed with its own
        /// configured password right after Open. Any exception is sent to Sentry, breaks into an
        /// attached debugger and returns false; connections opened before the failure remain in
        /// their fields.
        /// </summary>
        private static bool ConnectDBs()
        {
            try
            {
                if (!DisableConnection)
                {
                    #region HOTFIX - Zaloha DB pri aktualizaci & vymaz staronove databaze
                    // When the backup DB file is absent, the remaining files of the local DB are
                    // deleted and an empty file is created at the backup path. Later calls skip
                    // this branch for as long as that file exists.
                    OS_DBConfig oldDB = new OS_DBConfig(EvraDor.Synchronizator.Classes.SC.csPublicBkpDBName);
                    if (!File.Exists(oldDB.getDBFullPath()))
                    {
                        DeleteRemainingDBfiles(new List<string> { OS_Konfigurace.Local.getDBFullPath() });
                        File.Create(oldDB.getDBFullPath()).Dispose();
                    }
                    #endregion
                    dbConPrivate = new SqliteConnection(OS_Konfigurace.Private.getDBConnectionstring());
                    dbConPrivate.Open();
                    SetPassword(dbConPrivate, OS_Konfigurace.Private.DBPassword);

                    dbConPublic = new SqliteConnection(OS_Konfigurace.Public.getDBConnectionstring());
                    dbConPublic.Open();
                    SetPassword(dbConPublic, OS_Konfigurace.Public.DBPassword);

                    dbConSync_PUBLIC = new SqliteConnection(OS_Konfigurace.Sync.getDBConnectionstring());
                    dbConSync_PUBLIC.Open();
                    SetPassword(dbConSync_PUBLIC, OS_Konfigurace.Sync.DBPassword);
                }
                
                return true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                Debugger.Break();
                return false;
            }

        }

        public static string GetPublicDbKey()
        {
            return "<PUBLIC_DB_KEY>";
        }

        private static string V00_key_Construction()
        {
            return EvraDor.Synchronizator.Classes.PcId.allIds();
        }

        #endregion

        public static void SetPassword(SqliteConnection con, string sPassword)
        {
            DbCommand command = con.CreateCommand();
            command.CommandText = "PRAGMA key = '" + (sPassword ?? string.Empty).Replace("'", "''") + "';";
            command.ExecuteNonQuery();
        }

        private static void ChangePassword(SqliteConnection con, string sPassword)
        {
            DbCommand command = con.CreateCommand();
            command.CommandText = "PRAGMA rekey = '" + (sPassword ?? string.Empty).Replace("'", "''") + "';";
            command.ExecuteNonQuery();
        }

        #region Models

        /// <summary>
        /// Maps 1, 2 and 3 to L1–L3 and throws for any other number; getCategoriesOBJ calls it only
        /// inside its level 1, 2 and 3 branches.
        /// </summary>
        private static CategoryLevel IntToCategoryLvl(int i)
        {
            switch (i)
            {
                case 1:
                    return CategoryLevel.L1;
                case 2:
                    return CategoryLevel.L2;
                case 3:
                    return CategoryLevel.L3;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns only the level 1 entries, beginning with a fixed whole-assortment entry of order
        /// -1; level 2 entries are attached to level 1 parents and level 3 entries to level 2
        /// parents. IDtoBit gives each kept category a running bit number, and IDToParents lists a
        /// category's parent, then grandparent.
        /// </summary>
        public static Collection<VM_CategoryList_base> getCategoriesOBJ(
            SE.DBType dbType,
            out Dictionary<int, int> IDtoBit,
            out Dictionary<int, List<int>> IDToParents)
        {
            IDtoBit = new Dictionary<int, int>();

            DataTable tb = DB.getCategories(dbType);
            IDToParents = new Dictionary<int, List<int>>();

            Collection<VM_CategoryList_base> Out = new Collection<VM_CategoryList_base>();
            Dictionary<int, VM_CategoryList_base> dict_Lvl1 = new Dictionary<int, VM_CategoryList_base>();
            Dictionary<int, VM_CategoryList_base> dict_Lvl2 = new Dictionary<int, VM_CategoryList_base>();


            VM_CategoryL1_base CategoryL1_base = new VM_CategoryL1_base();
            VM_CategoryL2 CategoryL2 = new VM_CategoryL2();
            VM_CategoryL3 CategoryL3 = new VM_CategoryL3();

            string sCatName = "CELÝ SORTIMENT";
            string sCatNameString = "sortiment";

            CategoryL1_base = new VM_CategoryL1_Reg();
            CategoryL1_base.id = OS_LandaTor_Dalteto.G.C.IDCelysortiment;
            CategoryL1_base.Level = CategoryLevel.L1;
            CategoryL1_base.Name = sCatName;
            CategoryL1_base.stringorder = sCatNameString;
            CategoryL1_base.order = -1;

            Out.Add(CategoryL1_base);
            dict_Lvl1.Add(CategoryL1_base.id, CategoryL1_base);

            Dictionary<int, bool> IDsOfCategoriesArentForWarehouse = new Dictionary<int, bool>();

            // Counts only rows that pass the warehouse and parent filters, including rows whose
            // level is not 1–3. Example: rows A (level 1), B (not for warehouse), C (level 2 under
            // A) give A=0 and C=1, and B gets no bit. The fixed whole-assortment entry gets no
            // bit.
            int iBitStepper = 0;
            for (int i = 0; i < tb.Rows.Count; i++)
            {

                DataRow dr = tb.Rows[i];

                int id = Convert.ToInt32(dr[dbcnKat_Id]);

                // A child is linked only if its parent row came earlier in tb, because the
                // dictionaries are filled as rows are read; a child read first is built but not
                // attached.
                int parentcategory = Convert.ToInt32(dr["parentcategory"]);
                // Categories not for the warehouse are recorded, and so is any row whose parent
                // was already recorded, so whole branches drop out when parents come first. A
                // repeated id makes Add throw.
                if (!Convert.ToBoolean(dr[dbcnKat_IdWarehouse]))
                {
                    IDsOfCategoriesArentForWarehouse.Add(id, true);
                }
                else
                {
                    //tohle by ve finale nemelo nastat nebot uz jsou filtrovany
                    if (IDsOfCategoriesArentForWarehouse.ContainsKey(parentcategory))
                    {
                        IDsOfCategoriesArentForWarehouse.Add(id, true);
                    }
                    else
                    {
                        // The level is read from the url column and the sort order from the order
                        // column. A missing or non-numeric value keeps 999, which matches no level
                        // branch, so such a row gets a bit but no place in the tree.
                        int iLvl = 999;
                        int iOrder = 999;
                        try
                        {
                            iLvl = Convert.ToInt32(dr["url"]);
                        }
                        catch
                        {
                        }
                        try
                        {
                            iOrder = Convert.ToInt32(dr["order"]);
                        }
                        catch
                        {
                        }

                        if (iLvl == 1)
                        {
                            sCatName = (string)dr[dbcnKat_Name];
                            sCatNameString = (string)dr[dbcnKat_Nicename];

                            // The test lowercases the name, so any casing matches. A "výprodej"
                            // category is shown as "SPECIÁLNÍ SLEVY", and its bit is stored in
                            // DI.VM_APP.CategoryVyprodejBit. "akce" and "bannery" become the Top
                            // type.
                            if (sCatName.ToLower() == "výprodej")
                            {
                                DI.VM_APP.CategoryVyprodejBit = iBitStepper;
                                sCatName = "SPECIÁLNÍ SLEVY";
                                CategoryL1_base = new VM_CategoryL1_vyprodej();
                            }
                            else if (sCatName.ToLower() == "akce" ||
                         sCatName.ToLower() == "bannery")
                            {
                                CategoryL1_base = new VM_CategoryL1_Top();
                            }
                            else
                            {
                                CategoryL1_base = new VM_CategoryL1_Reg();
                            }
                            CategoryL1_base.id = id;
                            CategoryL1_base.Level = IntToCategoryLvl(iLvl);
                            CategoryL1_base.Name = sCatName;
                            CategoryL1_base.stringorder = sCatNameString;
                            CategoryL1_base.order = iOrder;

                            Out.Add(CategoryL1_base);
                            dict_Lvl1.Add(CategoryL1_base.id, CategoryL1_base);
                        }
                        else if (iLvl == 2)
                        {
                            // A DBNull description is not null, so it passes the first test and
                            // becomes empty text, which the length test then stops. A non-empty
                            // description is used as a data id and turned into a banner path; the
                            // file-exists flag b is not read.
                            string BannerPath = "";
                            //OBRAZEK KATEGORIE
                            if (!Equals(dr[dbcnKat_Description], null))
                            {
                                string? BannerDataID = dr[dbcnKat_Description].ToString();
                                if (!Equals(BannerDataID, null) && BannerDataID.Length > 0)
                                {
                                    bool b;
                                    U.DATA_ID_TO_FilePath(
                                        ObjectType.Category_Banner, 
                                        BannerDataID, 
                                        out b, 
                                        out BannerPath);
                                }
                            }

                            CategoryL2 = new VM_CategoryL2
                            {
                                id = id,
                                Level = IntToCategoryLvl(iLvl),
                                order = iOrder,
                                Name = (string)dr[dbcnKat_Name],
                                stringorder = (string)dr[dbcnKat_Nicename],
                                BannerFilePath_BasedOnDataID = BannerPath
                            };


                            // Example: level 2 category 20 under level 1 category 5 gives
                            // IDToParents[20] = [5].
                            if (dict_Lvl1.ContainsKey(parentcategory))
                            {
                                IDToParents.Add(CategoryL2.id, new List<int>() { parentcategory });
                                dict_Lvl1[parentcategory].AddChild(CategoryL2);
                            }
                            dict_Lvl2.Add(CategoryL2.id, CategoryL2);
                        }
                        else if (iLvl == 3)
                        {
                            CategoryL3 = new VM_CategoryL3
                            {
                                id = id,
                                Level = IntToCategoryLvl(iLvl),
                                order = iOrder,
                                Name = (string)dr[dbcnKat_Name],
                                stringorder = (string)dr[dbcnKat_Nicename]
                            };


                            if (dict_Lvl2.ContainsKey(parentcategory))
                            {
                                // Example: level 3 category 30 under category 20 gives [20], and
                                // when 20 already has a parent list, its first entry is appended,
                                // giving [20, 5]. Level 3 entries are put in no dictionary, so
                                // nothing can attach beneath them.
                                IDToParents.Add(CategoryL3.id, new List<int>() { parentcategory });
                                if (IDToParents.ContainsKey(parentcategory))
                                {
                                    IDToParents[CategoryL3.id].Add(IDToParents[parentcategory][0]);
                                }
                                dict_Lvl2[parentcategory].AddChild(CategoryL3);
                            }
                        }

                        // Add throws if the same category id arrives twice.
                        IDtoBit.Add(id, iBitStepper);
                        iBitStepper++;
                    }
                }
            }

            return Out;
        }

        /// <summary>
        /// Builds one eis_salesinvoice per row of getFaktury. Any parse or cast failure throws and
        /// ends the whole method, so no partial list is returned.
        /// </summary>
        public static ObservableCollection<eis_salesinvoice> getSalesInvoices(SE.DBType dbType)
        {
            ObservableCollection<eis_salesinvoice> List = new ObservableCollection<eis_salesinvoice>();


            DataTable dtFaktury = getFaktury(dbType);

            foreach (DataRow dr in dtFaktury.Rows)
            {
                eis_salesinvoice inv = new eis_salesinvoice();

                // DateTime.Parse uses the current culture, and a date it cannot read throws.
                DateTime DateCreated = DateTime.Parse(dr[itcnFaktury_Datum].ToString());
                DateTime DateDue = DateTime.Parse(dr[itcnFaktury_Splatnost].ToString());

                decimal TotalAmountVat = Read_DECIMAL_from_STRING_SQLITE(dr[itcnFaktury_HodnotaSDPH]);
                int Stav = Int32.Parse(dr[itcnFaktury_Stav].ToString());

                // Paid stays false unless Stav is 20; Stav 10 and any other number leave it
                // unpaid, and non-numeric Stav makes Int32.Parse throw.
                inv.Paid = false;
                if (Stav == 10)
                {
                    inv.Paid = false;
                }
                else if (Stav == 20)
                {
                    inv.Paid = true;
                }

                //cislo faktury
                inv.VoucherNr = dr[itcnFaktury_Cislo].ToString();

                inv.DateCreated = DateCreated;
                inv.DateDue = DateDue;
                inv.TotalAmountVat = TotalAmountVat;
                // These columns are read with direct string casts, so each must hold text; a
                // DBNull value makes the cast throw.
                string? qrCodeData = (string)dr[C_as_QRCode_DATA];
                ParseQrCodeData(inv, qrCodeData);
                inv.QR_VaribilniSymbol = (string)dr[C_as_QRCode_variabilnisymbol];
                inv.QR_Cust_ICO = (string)dr[C_as_QRCode_ico];
                inv.QR_Cust_DIC = (string)dr[C_as_QRCode_dic];
                string? Data_ID = (string)dr[C_as_DATA_ID];
                Boolean fileExist;
                String fileFullPath;
                // When the PDF is not on disk, a download request is queued and the invoice object
                // is passed with it; otherwise its path is set at once.
                U.DATA_ID_TO_FilePath(ObjectType.Invoice, Data_ID, out fileExist, out fileFullPath);

                if (!fileExist)
                {
                    EvraDor.HUB.HUB.APP_DOWNLOADER.AddRequest(Data_ID, ObjectType.Invoice, inv);
                }
                else
                {
                    inv.PDF_File_PathAndName = fileFullPath;
                }

                List.Add(inv);
            }
            return List;
        }

        /// <summary>
        /// Expects text such as "IBAN:value|DPH1:123,45". Pieces without a colon and unknown keys
        /// are skipped, and only the text between the first and second colon is used as the value.
        /// Null or empty data leaves the invoice unchanged.
        /// </summary>
        private static void ParseQrCodeData(eis_salesinvoice invoice, string data)
        {
            if (!Equals(data, null) && data.Length > 0)
            {
                string[] keyValues = data.Split('|');
                foreach (string keyValue in keyValues)
                {
                    string[] vls = keyValue.Split(':');
                    if (Enumerable.Count(vls) > 1)
                    {
                        string key = vls[0];
                        string vl = vls[1];

                        switch (key)
                        {
                            case "SWIFT": invoice.QR_Swift = vl; break;
                            case "IBAN": invoice.QR_IBAN = vl; break;

                            // Amounts may use a comma or a dot and are parsed with the invariant
                            // culture, so "123,45" gives 123.45; non-numeric text throws
                            // FormatException.
                            case "DPH0": invoice.QR_DPH_0 = decimal.Parse(vl.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); break;

                            case "DPH1": invoice.QR_DPH_1 = decimal.Parse(vl.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); break;
                            case "DPH2": invoice.QR_DPH_2 = decimal.Parse(vl.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); break;

                            case "DPH1Z": invoice.QR_DPH_1_Zaklad = decimal.Parse(vl.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); break;
                            case "DPH2Z": invoice.QR_DPH_2_Zaklad = decimal.Parse(vl.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); break;
                        }
                    }
                }
            }
        }
        #endregion
    }

}
