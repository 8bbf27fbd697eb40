/*
 * Forwards database readiness, registration clearing and month-stamp calls to SQLiteFunctions, the
 * last two always on PRIVATE_DATA. It also holds DeleteTable, which writes the deletions of one
 * table.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using EvraDor;
using static EvraDor.Synchronizator.Classes.SE;
using EvraDor.Synchronizator.Classes;
using OS_LandaTor_Dalteto;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    class DBUniversal
    {
        public static bool isDatabaseReady(DBType dbType, string sUserExtId, string sCustomerExtId, ref string sError)
        {
            return SQLiteFunctions.isDatabaseready(dbType, sUserExtId, sCustomerExtId, ref sError);
        }

        public static void ClearRegistration()
        {
            SQLiteFunctions.ClearRegistration(DBType.PRIVATE_DATA);
        }

        public static int getMonthStamp()
        {
            return SQLiteFunctions.getMonthStamp(DBType.PRIVATE_DATA);
        }

        /// <summary>
        /// Collects the primary key of every row marked Deleted into a list such as "(4,9)", hands
        /// it to SQLiteWriteTable and then removes those rows from the DataTable. With no deleted
        /// rows the list is "()". Always returns 0.
        /// </summary>
        private static int DeleteTable(ValidatorMode _mode, ref PogTableInfo pti)
        {
            StringBuilder sbIDs = new StringBuilder();
            bool first = true;

            Dictionary<int, DataRow> dRowRemoved = new Dictionary<int, DataRow>();
            string sWhere = "";
            int iFormalNumber = 0;

            foreach (DataRow drRow in pti.DATA.DataTable.Rows)
                if (drRow.RowState == DataRowState.Deleted)
                {
                    iFormalNumber++;
                    dRowRemoved.Add(iFormalNumber, drRow);

                    if (!first)
                    {
                        sbIDs.Append(",");
                    }
                    first = false;

                    // Original is needed because the current values of a deleted row can't be
                    // read.
                    sbIDs.Append(drRow[pti.DBISPrimaryKeyName(), DataRowVersion.Original]);
                }
            sWhere = "(" + sbIDs.ToString() + ")";
            SQLiteFunctions.SQLiteWriteTable(_mode, pti, sWhere);

            // Rows are removed only after the scan, since removing them inside the foreach would
            // change the collection being enumerated.
            foreach (KeyValuePair<int, DataRow> kvRow in dRowRemoved)
            {
                pti.DATA.DataTable.Rows.Remove(kvRow.Value);
            }


            return 0;
        }
    }
}
