/*
 * Holds one shared SQL Server connection and runs ad hoc SQL text over it. Init opens the
 * connection through connectDBs, and ReadSQLtoDataTable then wraps each query in a command and
 * adapter on that connection. Init discards the bool from connectDBs, so a failed open only shows
 * later as queries returning null.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace EvraDor
{
    public static class DB_MSSQL
    {
        #region Promenne

        /// <summary>
        /// The single connection that every query uses. It stays null until Init runs connectDBs.
        /// </summary>
        private static SqlConnection dbConMoney;

        private const string sConnectionString = @"Data Source=sqlhost.example\MONEY;Initial Catalog=S4_Agenda_DEVEL;Integrated Security=True";

        #endregion Promenne

        #region Metody

        public static void Init()
        {
            connectDBs();
        }

        public static DataTable ReadSQLtoDataTable(string sSQL)
        {
            try
            {
                // Any exception, whether from building the command or from filling, makes the
                // method return null. A query that succeeds with no rows instead returns an empty
                // table.
                SqlCommand dbCmd = new SqlCommand(sSQL, dbConMoney);
                SqlDataAdapter dbAdapter = new SqlDataAdapter();
                dbAdapter.SelectCommand = dbCmd;
                DataSet dbDataSet = new DataSet();
                try
                {
                    dbAdapter.Fill(dbDataSet);
                    // Only the first result set is returned. A statement with no result set, such
                    // as an UPDATE, leaves Tables empty, so the index throws and the method
                    // returns null.
                    return dbDataSet.Tables[0];
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces dbConMoney with a new connection and opens it, returning false on any failure
        /// instead of throwing.
        /// </summary>
        private static bool connectDBs()
        {
            try
            {
                dbConMoney = new SqlConnection(sConnectionString);
                dbConMoney.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion Metody
    }
}
