/*
 * Declares the name, order, SQL type and size of four columns, and runs a database check through
 * PogFiles. ValidateDatabase either only reports a step count to the status object or runs
 * PogFiles.Do, which fills the record count by reference.
 */
using EvraDor;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ComponentModel;


namespace OS_LandaTor_Dalteto.Synchronizator
{
    class DBSync
    {
        /// <summary>
        /// Each column is described by four constants: its name, its order (0 to 3 across the four
        /// groups), its SQL type and its size suffix, for example varchar with (255).
        /// </summary>
        public const string BrarovelId_name = "evidioid";
        public const int BrarovelId_order = 0;
        public const string BrarovelId_datatype = "int";
        public const string BrarovelId_dataformat = "(11)";

        public const string IsId_name = "isid";
        public const int IsId_order = 1;
        public const string IsId_datatype = "varchar";
        public const string IsId_dataformat = "(255)";

        public const string BrarovelMD5_name = "evidiomd5";
        public const int BrarovelMD5_order = 2;
        public const string BrarovelMD5_datatype = "varchar";
        public const string BrarovelMD5_dataformat = "(32)";

        public const string IsMD5_name = "ismd5";
        public const int IsMD5_order = 3;
        public const string IsMD5_datatype = "varchar";
        public const string IsMD5_dataformat = "(32)";


        public static string ConnectionString;
        public static byte[] DbKey;
        public static BackgroundWorker _bw;

        public static int ValidateDatabase(ref BGWorkerStatus _bwStatus, ref PogTables _AllTables, bool _DropNotFoundTables)
        {
            int iRecordCount = 0;
            Dictionary<string, int> dParameters = new Dictionary<string, int>();
            // When this status call returns true, PogFiles.Count() + 1 has already been passed to
            // it, and the method returns 0 without running PogFiles.Do.
            if (_bwStatus.AddCountIfIn_COUNTPROCESSES(PogFiles.Count() + 1))
                return 0;

            PogFiles.Do(ref dParameters, ref _bwStatus, ref iRecordCount, ref _AllTables);
            // The drop option ends in NotSupportedException, but only after PogFiles.Do has
            // already run.
            if (_DropNotFoundTables)
                throw new NotSupportedException();
            return iRecordCount;

        }
    }
}
