/*
 * Static helpers that run SQLite statements on a connection chosen by DB.DBSelector: status checks
 * on agb_osdatalocal, schema upkeep, and writing or reading whole tables. SQLiteValidateTable
 * brings one table in line with its PogTableInfo description. It creates the table with its key
 * column if absent, drops and recreates it when a column type differs or an unexpected column
 * exists, adds absent columns, and then builds indexes. Throughout, a _DB value equal to
 * mSync.constiDBSync selects the SYNC column set and key, and other values select the DATA set.
 * SQLiteWriteTableWithConnection turns DataTable row states into DELETE, INSERT and UPDATE
 * batches, and SQLiteReadTableWithConnection fills a DataTable from a table. Outer catch blocks
 * report through ErrorCodes.RaiseExeption with a code and the SQL text, or return false or zero;
 * the per-index catches swallow their errors.
 */
using static EvraDor.Synchronizator.Classes.SE;
using Microsoft.Data.Sqlite;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using SE = EvraDor.Synchronizator.Classes.SE;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    class SQLiteFunctions
    {

        #region funkce nad databazi
        /// <summary>
        /// Clears actkey on every row of agb_osdatalocal, because the UPDATE has no WHERE clause.
        /// sSQL is declared before the try so the report under code -52 can include the statement
        /// text.
        /// </summary>
        public static void ClearRegistration(SE.DBType dbType)
        {
            string sSQL = "";
            try
            {
                using (var cmd = DB.DBSelector(dbType).CreateCommand())
                {
                    sSQL = $"UPDATE agb_osdatalocal set actkey= '';";
                    cmd.CommandText = sSQL;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (System.Exception e)
            {
                Debugger.Break();
                ErrorCodes.RaiseExeption(-52, e.Message + " " + sSQL);
            }
        }
        /// <summary>
        /// Returns monthstamp from the first row of agb_osdatalocal, or 0 when the table is empty
        /// or anything throws. A NULL value turns into an empty string through ToString, which
        /// Convert.ToInt32 rejects, so that case also ends as 0.
        /// </summary>
        public static int getMonthStamp(SE.DBType dbType)
        {
            try
            {
                using SqliteCommand cmd = DB.DBSelector(dbType).CreateCommand();
                string sSQL = "SELECT monthstamp FROM agb_osdatalocal";
                cmd.CommandText = sSQL;
                using SqliteDataReader sql_rdr = cmd.ExecuteReader();
                if (!sql_rdr.Read()) return 0;
                if (sql_rdr.HasRows)
                {
                    return Convert.ToInt32(sql_rdr["monthstamp"].ToString());
                }
                else
                    return 0;
            }
            catch (System.Exception)
            {
                Debugger.Break();
                return 0;
            }
        }

        /// <summary>
        /// Runs three queries in order and stops at the first that finds no row. sError then ends
        /// in a number naming the step: 1 for the status row, 2 for the user, 3 for the customer, 4
        /// for an exception. Returns true only when all three find a row, and sError is reset to
        /// empty on entry.
        /// </summary>
        public static bool isDatabaseready(SE.DBType dbType, string sUserExtId, string sCustomerExtId, ref string sError)
        {
            sError = "";
            try
            {
                var cn = DB.DBSelector(dbType);
                using SqliteCommand cmdDbStatus = cn.CreateCommand();
                // Row 1 must have dbstatus 1 and a dbdate before the day fifteen days from today.
                // For example, a dbdate three days ago or ten days ahead passes, and one twenty
                // days ahead does not.
                string sSQL = "select dbstatus from " +
                                    "agb_osdatalocal " +
                                    "where agb_osdatalocalid = 1 and dbstatus = 1 and date( julianday(dbdate)) < date( julianday(date('now'))+15)";
                cmdDbStatus.CommandText = sSQL;
                using SqliteDataReader rdrDbStatus = cmdDbStatus.ExecuteReader();
                if (!rdrDbStatus.Read())
                {
                    sError = "userExtID:" + sUserExtId + "-CustomerExtID:" + sCustomerExtId + "- Chyba 1";
                    return false;
                }

                using SqliteCommand cmdUser = cn.CreateCommand();
                sSQL = "select extid from eis_user where extid = $extid";
                cmdUser.CommandText = sSQL;
                // Null ids are bound as empty strings, so they can match only a row whose extid is
                // empty; the customer check below does the same.
                cmdUser.Parameters.AddWithValue("$extid", sUserExtId ?? "");
                using SqliteDataReader rdrUser = cmdUser.ExecuteReader();
                if (!rdrUser.Read())
                {
                    sError = "userExtID:" + sUserExtId + "-CustomerExtID:" + sCustomerExtId + "- Chyba 2";
                    return false;
                }

                using SqliteCommand cmdCustomer = cn.CreateCommand();
                sSQL = "select extid from eis_customer where extid = $extid;";
                cmdCustomer.CommandText = sSQL;
                cmdCustomer.Parameters.AddWithValue("$extid", sCustomerExtId ?? "");
                using SqliteDataReader rdrCustomer = cmdCustomer.ExecuteReader();
                if (!rdrCustomer.Read())
                {
                    sError = "userExtID:" + sUserExtId + "-CustomerExtID:" + sCustomerExtId + "- Chyba 3";
                    return false;
                }
                return true;
            }
            catch (System.Exception e)
            {
                Debugger.Break();
                sError = "userExtID:" + sUserExtId + "-CustomerExtID:" + sCustomerExtId + "- Chyba 4: " + e.Message;
                return false;
            }
        }
        /// <summary>
        /// Executes the given text unchanged as a non-query and reports any failure with code -11
        /// followed by the command text.
        /// </summary>
        public static void SQLiteExecuteCmd(SE.DBType dbType, string sCommand)
        {
            try
            {
                using (var cmd = DB.DBSelector(dbType).CreateCommand())
                {
                    cmd.CommandText = sCommand;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (System.Exception e)
            {
                Debugger.Break();
                ErrorCodes.RaiseExeption(-11, e.Message + " " + sCommand);
            }
        }

        /// <summary>
        /// Drops every table whose name is not a key of _tables, whose int values are ignored,
        /// while also keeping sqlite_sequence and three local tables by name. Returns how many DROP
        /// statements ran. After an exception, the count reached so far is returned once the error
        /// is reported.
        /// </summary>
        public static int SQLiteDropAllTablesNotInThisList(SE.DBType dbType, Dictionary<string, int> _tables)
        {
            int result = 0;
            string sSQL = "";
            try
            {
                var cn = DB.DBSelector(dbType);

                sSQL = "SELECT * FROM sqlite_master WHERE type = 'table';";
                SqliteCommand cmd = new SqliteCommand(sSQL, cn);
                SqliteDataReader rdr = cmd.ExecuteReader();
                Dictionary<string, int> TablesInternal = new Dictionary<string, int>();

                // Names are collected first and dropped only after the reader finishes, so
                // sqlite_master is not changed while it is being enumerated.
                while (rdr.Read())
                {
                    string tableName = rdr["name"].ToString().Trim();
                    if (!(_tables.ContainsKey(tableName) || tableName == "sqlite_sequence" || tableName == "eis_salesorderlinelocal" || tableName == "agb_osdatalocal" || tableName == "eis_salesorderlocal"))
                    {
                        // A name seen twice is reported with code -9 instead of being added again.
                        if (!TablesInternal.ContainsKey(tableName))
                        {
                            TablesInternal.Add(tableName, 0);
                        }
                        else
                        {
                            ErrorCodes.RaiseExeption(-9);
                        }
                    }
                }
                // The reader must be closed before the same command is given new text for the DROP
                // statements.
                rdr.Close();
                foreach (string sTable in TablesInternal.Keys)
                {
                    result++;
                    sSQL = "DROP TABLE `" + sTable + "`;";
                    cmd.CommandText = sSQL;
                    cmd.ExecuteNonQuery();
                }

            }
            catch (System.Exception e)
            {
                Debugger.Break();
                ErrorCodes.RaiseExeption(-11, e.Message + " " + sSQL);
            }
            return result;
        }

        /// <summary>
        /// Drops the table and recreates it with only its key column, so all its rows are lost. A
        /// key type of int(11) becomes INTEGER PRIMARY KEY AUTOINCREMENT; any other type is used as
        /// written with PRIMARY KEY. ExistingColumns is replaced by a map holding just the key, so
        /// the caller's later loop adds every other column back. Always returns 1, and SQL keeps
        /// the statement for the caller's error report.
        /// </summary>
        private static int SQLiteValidateTable_DropAndCreateTable(
           SqliteConnection cn,
           ref string SQL,
           string _tableName,
           string _TablePrimaryColumnName,
           string _TablePrimaryColumnDataType,
           ref Dictionary<string, string> ExistingColumns
             )
        {
            int result = 0;
            result++;
            if (_TablePrimaryColumnDataType == "int(11)")
            {
                SQL = "DROP TABLE `" + _tableName + "`;" +
                     "CREATE TABLE `" + _tableName + "` ( `" + _TablePrimaryColumnName + "` INTEGER PRIMARY KEY AUTOINCREMENT);";
            }
            else
            {
                SQL = "DROP TABLE `" + _tableName + "`;" +
                    "CREATE TABLE `" + _tableName + "` ( `" + _TablePrimaryColumnName + "` " + _TablePrimaryColumnDataType +
                    " PRIMARY KEY);";
            }

            // Both statements run through this one command, DROP first and then CREATE.
            SqliteCommand cmd = new SqliteCommand(SQL, cn);
            cmd.ExecuteNonQuery();
            ExistingColumns = new Dictionary<string, string>();
            ExistingColumns.Add(_TablePrimaryColumnName, _TablePrimaryColumnDataType);
            return result;
        }

        private static Dictionary<string, string> SQLiteValidateTable_GetExistingColumnsOfTable(
          SqliteConnection cn,
          ref string SQL,
          string _tableName)
        {
            SQL = "pragma table_info('" + _tableName + "')";
            SqliteCommand cmd = new SqliteCommand(SQL, cn);
            SqliteDataReader rdr = cmd.ExecuteReader();
            Dictionary<string, string> ExistingColumns = new Dictionary<string, string>();
            while (rdr.Read())
            {
                string name = rdr["name"].ToString().Trim();

                string type = rdr["type"].ToString().Trim();
                if (!ExistingColumns.ContainsKey(name))
                {
                    ExistingColumns.Add(name, type);
                }
                else
                {
                    ErrorCodes.RaiseExeption(-8, "");
                }
            }
            rdr.Close();
            return ExistingColumns;
        }

        /// <summary>
        /// Compares the table's columns with the expected set of the chosen layout. An expected
        /// column present under another declared type forces the table to be dropped and recreated
        /// with only its key. So does a present column absent from the expected names. After that,
        /// each expected column not yet in the table is added with ALTER TABLE, and the method
        /// returns how many were added.
        /// </summary>
        private static int SQLiteValidateTable_AddColumnsIfNotExistDropAndRecreateDatabaseIfExistWithDiferentDatatypeOrColumnsForDelete(
              SqliteConnection cn,
              ref string SQL,
            PogTableInfo _tableInfo,
            int _DB
            )
        {
            int result = 0;
            Dictionary<string, string> ExistingColumns = SQLiteValidateTable_GetExistingColumnsOfTable(cn, ref SQL, _tableInfo.TableName);
            bool columnsDataNotSame = false;

            Dictionary<int, PogTableColumn> colinfo = new Dictionary<int, PogTableColumn>();
            Dictionary<string, int> colnames = new Dictionary<string, int>();
            if (_DB == mSync.constiDBSync)
            {
                colinfo = _tableInfo.SYNC.ColumnInfos;
                colnames = _tableInfo.SYNC.ColumnNames;
            }
            else
            {
                colinfo = _tableInfo.DATA.ColumnInfos;
                colnames = _tableInfo.DATA.ColumnNames;
            }
            foreach (PogTableColumn ptc in colinfo.Values)
            {
                string _ColumnName = ptc.ColumnName;
                string _columndatatype = ptc.ColumnDataType + ptc.ColumnDataFormat;
                if (ExistingColumns.ContainsKey(_ColumnName))
                {
                    if (ExistingColumns[_ColumnName] != _columndatatype)
                    {
                        // This pair is accepted because a key declared int(11) is created as
                        // INTEGER PRIMARY KEY AUTOINCREMENT, so its stored type reads INTEGER. Any
                        // other mismatch ends the scan.
                        if ((ExistingColumns[_ColumnName] == "INTEGER") && (_columndatatype == "int(11)"))
                        { }
                        else
                        {
                            columnsDataNotSame = true;
                            break;
                        }
                    }
                }
            }
            // Checked only when all types matched: a column in the table but not among the
            // expected names also forces recreation, since the code otherwise only adds columns.
            if (!columnsDataNotSame)
            {
                foreach (string s in ExistingColumns.Keys)
                {
                    if (!colnames.ContainsKey(s))
                    {
                        columnsDataNotSame = true;
                        break;
                    }
                }
            }
            // The key name and type used for recreation come from the same layout that chose the
            // columns.
            if (columnsDataNotSame)
            {
                if (_DB == mSync.constiDBSync)
                {
                    SQLiteValidateTable_DropAndCreateTable(
                                 cn, ref SQL,
                                _tableInfo.TableName,
                                _tableInfo.DBSyncPrimaryKeyName(),
                                _tableInfo.DBSyncPrimaryKeyDataTypeAndFormat(),
                                ref ExistingColumns);
                }
                else
                {
                    SQLiteValidateTable_DropAndCreateTable(
                                    cn, ref SQL,
                                   _tableInfo.TableName,
                                   _tableInfo.DBISPrimaryKeyName(),
                                   _tableInfo.DBISPrimaryKeyDataTypeAndFormat(),
                                   ref ExistingColumns);
                }
            }
            // Example: expected id int(11) and name text, with only id INTEGER present, gives no
            // mismatch and one ALTER TABLE for name, so the result is 1. After a recreation, every
            // non-key column is added here.
            foreach (PogTableColumn ptc in colinfo.Values)
            {
                string _ColumnName = ptc.ColumnName;
                string _columndatatype = ptc.ColumnDataType + ptc.ColumnDataFormat;
                if (!ExistingColumns.ContainsKey(_ColumnName))
                {
                    result++;
                    SQL = "ALTER TABLE `" + _tableInfo.TableName + "` ADD `" + _ColumnName + "` " + _columndatatype + ";";
                    SqliteCommand cmd = new SqliteCommand(SQL, cn);
                    cmd.ExecuteNonQuery();
                }
            }
            return result;
        }


        /// <summary>
        /// Looks the table up in sqlite_master and, when no row is found, creates it with only its
        /// key column, mapping int(11) as the drop-and-create helper does. Returns 1 if it created
        /// the table and 0 otherwise.
        /// </summary>
        private static int SQLiteValidateTable_CreteTableIFNotExist(SqliteConnection cn,
              ref string SQL,
              string _tableName,
              string _TablePrimaryColumnName,
              string _TablePrimaryColumnDataType)
        {
            int result = 0;
            SQL = "SELECT name FROM sqlite_master WHERE type='table' AND name='" + _tableName + "'";
            bool bTableExist = false;

            SqliteCommand cmd = new SqliteCommand(SQL, cn);
            SqliteDataReader rdr = cmd.ExecuteReader();
            if (rdr.Read())
            {
                bTableExist = true;
            }
            // The reader is closed before the command is reused for CREATE TABLE.
            rdr.Close();
            if (!bTableExist)
            {
                result++;
                if (_TablePrimaryColumnDataType == "int(11)")
                {
                    SQL = "CREATE TABLE `" + _tableName + "` ( `" + _TablePrimaryColumnName + "` INTEGER PRIMARY KEY AUTOINCREMENT);";
                }
                else
                {
                    SQL = "CREATE TABLE `" + _tableName + "` ( `" + _TablePrimaryColumnName + "` " + _TablePrimaryColumnDataType + " PRIMARY KEY);";
                }
                cmd.CommandText = SQL;
                cmd.ExecuteNonQuery();
            }
            return result;
        }

        /// <summary>
        /// Brings one table in line with its description. Returns the number of tables created plus
        /// columns added; index creation is not counted. The order matters: the table must exist
        /// before its columns are read, and the columns before indexes are built on them. SQL
        /// carries the last statement tried into the -10 report.
        /// </summary>
        public static int SQLiteValidateTable(SE.DBType dbType, PogTableInfo _tableInfo, int _DB)
        {
            int result = 0;
            string SQL = "";
            try
            {
                var cn = DB.DBSelector(dbType);
                if (_DB == mSync.constiDBSync)
                {
                    result += SQLiteValidateTable_CreteTableIFNotExist(
                         cn,
                             ref SQL,
                             _tableInfo.TableName,
                             _tableInfo.DBSyncPrimaryKeyName(),
                             _tableInfo.DBSyncPrimaryKeyDataTypeAndFormat());
                }
                else
                {
                    result += SQLiteValidateTable_CreteTableIFNotExist(
                     cn,
                         ref SQL,
                         _tableInfo.TableName,
                         _tableInfo.DBISPrimaryKeyName(),
                         _tableInfo.DBISPrimaryKeyDataTypeAndFormat());
                }
                result += SQLiteValidateTable_AddColumnsIfNotExistDropAndRecreateDatabaseIfExistWithDiferentDatatypeOrColumnsForDelete(
                     cn,
                     ref SQL,
                     _tableInfo,
                     _DB);
                #region indexovane sloupce
                // Each index is created in its own try so one failure does not stop the rest.
                // CREATE INDEX without IF NOT EXISTS fails once the index exists, and a unique
                // index fails while the column holds duplicates. The sync layout gets unique
                // indexes on evidioid and isid.
                if (_DB == mSync.constiDBSync)
                {
                    try
                    {
                        SQL = "create unique index index" + _tableInfo.TableName + "evidioid on " + _tableInfo.TableName + " (evidioid);";
                        SqliteCommand cmd = new SqliteCommand(SQL, cn);
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        Debugger.Break();
                    }
                    try
                    {
                        SQL = "create unique index index" + _tableInfo.TableName + "isid on " + _tableInfo.TableName + " (isid);";
                        SqliteCommand cmd = new SqliteCommand(SQL, cn);
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        Debugger.Break();
                    }
                }
                else if (_DB == mSync.constiDBIS)
                {

                    // The mSync.constiDBIS layout gets unique indexes on the key column, on
                    // evidioid and on extid. Other _DB values get no indexes.
                    try
                    {
                        // The key column is the table name plus id; for a table eis_user this
                        // builds indexeis_userid on eis_userid.
                        SQL = "create unique index index" + _tableInfo.TableName + "id on " + _tableInfo.TableName + " (" + _tableInfo.TableName + "id);";
                        SqliteCommand cmd = new SqliteCommand(SQL, cn);
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        Debugger.Break();
                    }
                    try
                    {
                        SQL = "create unique index index" + _tableInfo.TableName + "evidioid on " + _tableInfo.TableName + " (evidioid);";
                        SqliteCommand cmd = new SqliteCommand(SQL, cn);
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        Debugger.Break();
                    }
                    try
                    {
                        SQL = "create unique index index" + _tableInfo.TableName + "extid on " + _tableInfo.TableName + " (extid);";
                        SqliteCommand cmd = new SqliteCommand(SQL, cn);
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                    }

                    // Two tables get extra non-unique indexes on lookup columns, named the same
                    // way.
                    if (_tableInfo.TableName == "eis_pricelist")
                    {
                        try
                        {
                            SQL = "create index index" + _tableInfo.TableName + "eis_productid on " + _tableInfo.TableName + " (eis_productid);";
                            SqliteCommand cmd = new SqliteCommand(SQL, cn);
                            cmd.ExecuteNonQuery();
                        }
                        catch
                        {
                        }
                    }
                    if (_tableInfo.TableName == "agb_vrnbodovycenik")
                    {
                        try
                        {
                            SQL = "create index index" + _tableInfo.TableName + "productextid on " + _tableInfo.TableName + " (productextid);";
                            SqliteCommand cmd = new SqliteCommand(SQL, cn);
                            cmd.ExecuteNonQuery();
                        }
                        catch
                        {
                        }
                        try
                        {
                            SQL = "create index index" + _tableInfo.TableName + "mothercustomerextid on " + _tableInfo.TableName + " (mothercustomerextid);";
                            SqliteCommand cmd = new SqliteCommand(SQL, cn);
                            cmd.ExecuteNonQuery();
                        }
                        catch (System.Exception)
                        {
                            Debugger.Break();
                        }
                    }
                }
                #endregion
            }
            catch (System.Exception e)
            {
                Debugger.Break();
                ErrorCodes.RaiseExeption(-10, e.Message + " " + SQL);
            }
            return result;
        }

        /// <summary>
        /// Deletes rows of pti's table whose DATA key is in sIn. sIn must be a complete
        /// parenthesized list such as (1,2,3), because it is appended directly after IN. The
        /// connection comes from DB.DBSelector using _mode and pti. Returns false on any exception
        /// without an error report.
        /// </summary>
        public static bool SQLiteWriteTable(
       SE.ValidatorMode _mode,
       PogTableInfo pti,
       string sIn)
        {
            try
            {
                var cn = DB.DBSelector(_mode, pti);
                string sSQL = "DELETE FROM '" + pti.TableName + "' WHERE `" + pti.DBISPrimaryKeyName() + "` IN " + sIn;
                string s =
                System.Configuration.ConfigurationManager.AppSettings["SQLiteSynchronous"];
                if (Equals(s, null)) { s = "0"; }
                string sPragma = "PRAGMA synchronous = " + s + ";";
                SqliteCommand cmd = new SqliteCommand(sSQL, cn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                Debugger.Break();
                return false;
            }
            return true;
        }

        private int InsertResultItem(string runTag, int topicId, string documentNumber, int rank, double score, SqliteCommand command)
        {
            command.Parameters["@RunTag"].Value = runTag;
            command.Parameters["@TopicId"].Value = topicId;
            command.Parameters["@DocumentNumber"].Value = documentNumber;
            command.Parameters["@Rank"].Value = rank;
            command.Parameters["@Score"].Value = score;
            return command.ExecuteNonQuery();
        }
        /// <summary>
        /// Writes the pending changes of the DATA table (when _DB equals mSync.constiDBIS) or the
        /// SYNC table (any other value) into cn, driven by each row's RowState. Deleted rows feed
        /// one DELETE, added rows become INSERT OR IGNORE statements, modified rows become UPDATE
        /// statements, and unchanged rows are skipped. Returns true, or false after reporting code
        /// -38.
        /// </summary>
        public static bool SQLiteWriteTableWithConnection(
            SqliteConnection cn, string sConnectionString,
            string _TableName, int _DB,
            ref PogTableInfo _pogtable, Byte[] DbKey)
        {
            try
            {
                string sql = "SELECT * FROM '" + _TableName + "'";


                string s =
                    System.Configuration.ConfigurationManager.AppSettings["SQLiteSynchronous"];
                if (Equals(s, null)) { s = "0"; }

                DataTable dataTable = new DataTable();
                string connectionColumnName = "";
                Dictionary<string, int> ColumnNames = new Dictionary<string, int>();
                Dictionary<int, PogTableColumn> PTC = new Dictionary<int, PogTableColumn>();
                if (_DB == mSync.constiDBIS)
                {
                    dataTable = _pogtable.DATA.DataTable;
                    connectionColumnName = _pogtable.DBISPrimaryKeyName();
                    ColumnNames = _pogtable.DATA.ColumnNames;
                    PTC = _pogtable.DATA.ColumnInfos;
                }
                else
                {
                    dataTable = _pogtable.SYNC.DataTable;
                    connectionColumnName = _pogtable.DBSyncPrimaryKeyName();
                    ColumnNames = _pogtable.SYNC.ColumnNames;
                    PTC = _pogtable.SYNC.ColumnInfos;
                }
                string sPragma = "PRAGMA synchronous = " + s + ";";

                Dictionary<string, int> ids = new Dictionary<string, int>();



                // Byte values rendered for inserts and for updates go into separate stores,
                // because each batch runs on its own command and binds only its own store as Blob
                // parameters.
                Dictionary<string, byte[]> SQLiteByteStore = new Dictionary<string, byte[]>();
                Dictionary<string, byte[]> SQLiteByteStoreKeyValue = new Dictionary<string, byte[]>();

                StringBuilder sbI = new StringBuilder();
                StringBuilder sbU = new StringBuilder();
                StringBuilder sbDO = new StringBuilder();
                // The DELETE is built with an open IN list that later rows extend; the flags below
                // record whether each kind of statement got any row, so an empty batch is never
                // run.
                sbDO.Append("DELETE FROM `" + _pogtable.TableName + "` where `" + connectionColumnName + "` in (");
                bool noDelete = true;
                bool noInsert = true;
                bool noUpdate = true;
                foreach (DataRow dr in dataTable.Rows)
                {
                    if (dr.RowState == DataRowState.Added)
                    {
                        sbI.Append("INSERT OR IGNORE INTO `" + _pogtable.TableName + "` (");


                        bool first = true;
                        foreach (KeyValuePair<string, int> cols in ColumnNames)
                        {
                            // In the DATA layout the key column is left out of inserts, so the
                            // stored key comes from the table's key definition rather than the
                            // row. In SYNC the key is inserted like any other column.
                            if (!((cols.Key == connectionColumnName) && (_DB == mSync.constiDBIS)))
                            {
                                if (!first)
                                {
                                    sbI.Append(",");
                                }
                                first = false;
                                sbI.Append("`");
                                sbI.Append(cols.Key);
                                sbI.Append("`");
                            }
                        }
                        sbI.Append(") VALUES (");

                        first = true;
                        // Values follow the same column order and skip rule as the name list
                        // above, so names and values line up. Each value is rendered by
                        // DB.ColumnSQLStringbyDataType from the lowercased column type and the
                        // row's Current version.
                        foreach (KeyValuePair<string, int> cols in ColumnNames)
                        {
                            if (!((cols.Key == connectionColumnName) && (_DB == mSync.constiDBIS)))
                            {
                                if (!first)
                                {
                                    sbI.Append(",");
                                }
                                first = false;
                                string dfname = PTC[cols.Value].ColumnDataType.ToLower();
                                sbI.Append(DB.ColumnSQLStringbyDataType(dfname, dr, cols.Key, DataRowVersion.Current, ref SQLiteByteStore));
                            }
                        }
                        sbI.Append(");");
                        noInsert = false;
                    }
                    else if (dr.RowState == DataRowState.Deleted)
                    {
                        // Only the Original version of a deleted row can be read, so the key is
                        // taken from there.
                        string id = dr[connectionColumnName, DataRowVersion.Original].ToString();
                        // A blank key is recorded as null, and repeats are dropped through ids.
                        if (id.Trim().Length == 0) { id = "null"; }
                        if (!ids.ContainsKey(id))
                        {
                            ids.Add(id, 0);
                            if (!noDelete)
                            {
                                sbDO.Append(",");
                            }
                            noDelete = false;
                            sbDO.Append(id);
                        }
                    }
                    else if (dr.RowState == DataRowState.Modified)
                    {
                        // Each modified row sets every column, the key included, to its current
                        // value. It finds the stored row by the key's Original value, so a changed
                        // key still reaches the old row. ColumnNames must contain the key column,
                        // or the lookup below throws and the whole write is reported as failed.
                        sbU.Append("UPDATE `" + _pogtable.TableName + "` set ");

                        bool first = true;
                        foreach (KeyValuePair<string, int> cols in ColumnNames)
                        {
                            string fname = cols.Key;
                            {
                                if (!first)
                                {
                                    sbU.Append(",");
                                }
                                first = false;
                                sbU.Append("`");
                                sbU.Append(cols.Key);
                                sbU.Append("`");
                                sbU.Append("=");
                                string dfname = PTC[cols.Value].ColumnDataType.ToLower();
                                sbU.Append(DB.ColumnSQLStringbyDataType(dfname, dr, cols.Key, DataRowVersion.Current, ref SQLiteByteStoreKeyValue));
                            }
                        }
                        sbU.Append(" where `" + connectionColumnName + "` = ");
                        {
                            string dfname = PTC[ColumnNames[connectionColumnName]].ColumnDataType.ToLower();
                            sbU.Append(DB.ColumnSQLStringbyDataType(dfname, dr, connectionColumnName, DataRowVersion.Original, ref SQLiteByteStoreKeyValue));
                            sbU.Append(";");
                            noUpdate = false;
                        }
                    }
                }
                sbDO.Append(")");
                // Example: deleted keys 5, 5 and blank give in (5,null) plus or key is null. The
                // extra clause is needed because an IN list element of NULL matches no row.
                if (ids.ContainsKey("null"))
                {
                    sbDO.Append(" or " + connectionColumnName + " is null");
                }
                sbDO.Append(";");


                string sqlDo = "";
                string sqlI = "";
                string sqlU = "";
                if (!noDelete)
                {
                    sqlDo = sbDO.ToString();
                }
                if (!noInsert)
                {
                    sqlI = sPragma + sbI.ToString();
                }
                if (!noUpdate)
                {
                    sqlU = sPragma + sbU.ToString();
                }
                // Deletes run first, then inserts, then updates, each batch as one multi-statement
                // command. A fresh command is made after each batch so parameters bound for one
                // are not carried into the next.
                SqliteCommand cmd = cn.CreateCommand();
                if (sqlDo.Length > 0)
                {
                    cmd.CommandText = sqlDo;
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                }

                if (sqlI.Length > 0)
                {
                    cmd.CommandText = sqlI;
                    // One Blob parameter is added per stored byte value, under the name the value
                    // renderer recorded.
                    foreach (var pair in SQLiteByteStore)
                    {
                        cmd.Parameters.Add(pair.Key, SqliteType.Blob).Value = pair.Value;
                    }
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                }
                if (sqlU.Length > 0)
                {
                    cmd.CommandText = sqlU;
                    foreach (var pair in SQLiteByteStoreKeyValue)
                    {
                        cmd.Parameters.Add(pair.Key, SqliteType.Blob).Value = pair.Value;
                    }
                    cmd.ExecuteNonQuery();
                }
            }
            catch (System.Exception e)
            {
                Debugger.Break();
                ErrorCodes.RaiseExeption(-38, "Nelze provest update databaze " + e.Message + " tabulka " + _TableName);
                return false;
            }
            return true;
        }

        private static byte[] GetBytes(SqliteDataReader reader)
        {
            byte[] buffer = new byte[2048];
            long bytesRead;
            long fieldOffset = 0;
            using (MemoryStream stream = new MemoryStream())
            {
                while ((bytesRead = reader.GetBytes(0, fieldOffset, buffer, 0, buffer.Length)) > 0)
                {
                    byte[] actual = new byte[bytesRead];
                    Buffer.BlockCopy(buffer, 0, actual, 0, (int)bytesRead);
                    stream.Write(actual, 0, actual.Length);
                    fieldOffset += bytesRead;
                }
                return stream.ToArray();
            }
        }
        /// <summary>
        /// Loads every row of _TableName through DB.GetTable into _datatable and returns true. On
        /// failure it returns false and leaves _datatable unchanged, reporting code -36 for errors
        /// from GetTable and -37 for errors outside it.
        /// </summary>
        public static bool SQLiteReadTableWithConnection(
            SqliteConnection cn, string sConnectionString, string
            _TableName,
            ref DataTable _datatable, Byte[] DbKey)
        {
            try
            {
                string sql = "SELECT * FROM '" + _TableName + "'";
                SqliteCommand cmd = new SqliteCommand(sql, cn);
                DataSet dataSet = new DataSet();
                try
                {
                    _datatable = DB.GetTable(cmd);
                }
                catch (System.Exception e2)
                {
                    Debugger.Break();
                    ErrorCodes.RaiseExeption(-36, "Nelze nacist tabulku z Sync Databaze " + e2.Message + " tabulka " + _TableName);
                    return false;
                }
            }
            catch (System.Exception e)
            {
                Debugger.Break();
                ErrorCodes.RaiseExeption(-37, "Nelze nacist tabulku z Sync Databaze " + e.Message + " tabulka " + _TableName);
                return false;
            }
            return true;
        }

        #endregion

    }
}
