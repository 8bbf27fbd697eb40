/*
 * Builds and checks the application's table catalogue, held in static state that the rest of the
 * program reads. init clears the validity flag and loads RES resources for the current UI culture.
 * Validate then turns each resource whose key contains "class_" into a PogTableInfo in
 * ExistujiciTabulky and reads its parameters for two database constants. After that it runs
 * DB.SQLiteValidateTable on the tables that ValidateX picks for the requested mode. A nonzero
 * result from any check sets DB.SyncStatus to Corrupt, while an exception makes init return false,
 * which InitOk and isDatabaseValid then report.
 */
using rentanix.G;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor.L;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection.Emit;
using System.Resources;
using EvraDor;
using PRITENIX.Log;
using System.Windows.Media.Imaging;
using EvraDor.ViewModels;

namespace EvraDor.Synchronizator.Classes
{
    public static class SG
    {


        public static bool bAllowIgnoreProxyChange = true;



        /// <summary>
        /// Indikátor, zda inicializace byla dobře provedena
        /// </summary>
        public static bool InitOk
        {
            // Reads the same flag as isDatabaseValid, which only init sets to true.
            get { return DatabaseValid; }
        }

        /// <summary>
        /// Počet tabulek v databázi
        /// </summary>
        public static int TableCount
        {
            // Counts every "class_" resource Validate sees, duplicates included, and init never
            // resets it, so calling init again keeps adding to it.
            get { return _tableCount; }
        }


        /// <summary>
        /// Query if the application database is valid. If no usable database exists,
        /// method returns false
        /// </summary>
        public static bool isDatabaseValid()
        {
            return DatabaseValid;
        }


        /// <summary>
        /// default konfigurace aplikace
        /// </summary>
        public static OS_LandaTor_Dalteto.Synchronizator.Classes.OS_Config OS_Konfigurace { get; set; }


        /// <summary>
        /// existujici tabulky
        /// </summary>
        public static Dictionary<SE.APP_TABLES, PogTableInfo> ExistujiciTabulky = new Dictionary<SE.APP_TABLES, PogTableInfo>();


        /// <summary>
        /// Set by init and read by Validate, so Validate must not run before init.
        /// </summary>
        private static ResourceManager resourceManager;
        private static ResourceSet resourceSet;


        /// <summary>
        /// Query if the application database is valid. If no usable
        /// database exists, method returns false
        /// </summary>
        private static bool DatabaseValid = false;


        private static int _tableCount;


        /// <summary>
        /// Imagecku
        /// </summary>
        public static Dictionary<SE.Icons, BitmapImage> ImageIcons { get; set; }

        /// <summary>
        /// Inicializace datové struktury pro další práci. Fakticky - načtení podstatné části struktury
        /// databáze z datových souborů.
        /// </summary>
        ///  <param name="_exec">Validate databázi po celou dobu, nebo jen na tabulce file a fingerprint</param>
        public static bool init(SE.ValidateExecute _exec)
        {            

            // Cleared first so an init that throws leaves the database reported as not valid.
            DatabaseValid = false;

            resourceManager = new ResourceManager(typeof(RES));
            // Asks the resource manager to load the set if needed and to fall back to parent
            // cultures when the current UI culture has no resources.
            resourceSet = resourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentUICulture, true, true);

            // The dictionary is a public field that other code could set to null, so it is
            // recreated here before Validate adds to it.
            if (ExistujiciTabulky == null)
                ExistujiciTabulky = new Dictionary<SE.APP_TABLES, PogTableInfo>();

            // Only exceptions make init fail; tables that fail validation set DB.SyncStatus to
            // Corrupt but init still returns true.
            try
            {
                Validate(_exec);
                
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached) Debugger.Break();
                string msg = ex.Message;
                return false;
                
            }

            DatabaseValid = true;
            // odchytenine chyby -> return v catch
            return true;

           
        }

        /// <summary>
        /// Picks the tables for a validation mode. FULL takes every table.
        /// ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE takes only tables whose DATA_Target is
        /// ADMIN_INDIVIDUAL__CLIENT_PRIVATE, and any other mode takes only the tables that are not.
        /// </summary>
        static bool ValidateX(PogTableInfo pti, SE.ValidateExecute todo)
        {
            if (todo == SE.ValidateExecute.FULL) return true;

            bool b = false;
            if (pti.DATA_Target == SE.DATA_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PRIVATE) b = true;

            if (todo == SE.ValidateExecute.ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE) return b;
            else
            return !b;


        }

        static void Validate(SE.ValidateExecute todo)
        {


            // The match is a substring test, so "class_" anywhere in a key makes that resource a
            // table.
            foreach (DictionaryEntry entry in resourceSet)
            {
                string resourceKey = entry.Key.ToString();
                object resource = entry.Value;


                if (entry.Key.ToString().Contains("class_"))
                {
                    _tableCount++;
                    // Every "class_" is removed from the key, and LC.getTable turns the rest into
                    // a table, so a key "class_X" gives "X".
                    PogTableInfo tempInfo = new PogTableInfo(LC.getTable(entry.Key.ToString().Replace("class_", "")));

                    // When two resources give the same table, the first one enumerated wins and
                    // the later one is not loaded, though it is still counted.
                    if (!ExistujiciTabulky.ContainsKey(tempInfo.Table))
                    {
                        ExistujiciTabulky.Add(tempInfo.Table, tempInfo);
                        // The same resource is read once for each database constant, and the
                        // parameters are initialised only after both reads.
                        PogFiles.POGFileGetTableParameters(tempInfo, mSync.constiDBIS, resource);

                        PogFiles.POGFileGetTableParameters(tempInfo, mSync.constiDBBrarovel, resource);
                        PogFiles.POGFileInitParameters(tempInfo);
                    }
                }

            }

            // This pass runs only once every table is registered. Because the dictionary is never
            // cleared, it also covers tables left from earlier init calls.
            foreach (PogTableInfo pti in ExistujiciTabulky.Values)
            {
                if (ValidateX(pti, todo))
                {

                    // Synced tables also get a SYNC-mode check; both checks always run, and a
                    // nonzero count from either one marks the database Corrupt.
                    if (pti.SyncType == SE.SyncType.Synced)
                    {
                        if (DB.SQLiteValidateTable(SE.ValidatorMode.SYNC, pti) > 0)
                            DB.SyncStatus = SE.SyncStatusType.Corrupt;
                    }
                    
                    if (DB.SQLiteValidateTable(SE.ValidatorMode.DATA, pti) > 0)
                        DB.SyncStatus = SE.SyncStatusType.Corrupt;
                }
            }
        }


        static void DEL_setInitValues()
        {
        }


        static bool DataValidate()
        {
            foreach (KeyValuePair<SE.APP_TABLES, PogTableInfo> pti in ExistujiciTabulky)
            {
            }
            return true;
        }

    }
}
