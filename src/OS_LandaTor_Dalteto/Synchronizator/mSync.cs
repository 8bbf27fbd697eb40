using EvraDor.DI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using APP_TABLES = EvraDor.Synchronizator.Classes.SE.APP_TABLES;
using SE = EvraDor.Synchronizator.Classes.SE;

namespace OS_LandaTor_Dalteto.Synchronizator
{
    /// <summary>
    /// Downloads tables from the server into the local IS database. For each record a SYNC row
    /// keeps the server id and MD5 and the IS id and MD5, and the record is fetched again whenever
    /// either MD5 no longer matches. All state, including progress and messages, is static, so
    /// concurrent runs would share it.
    /// </summary>
    public static class mSync
    {
        // ---
        public static bool DISABLE_Sync = false;

        // ---
        private const string csCurrencyKodProAkcniCeny = "2";
        private const string csCurrencyKodBodovyCenik = "3";

        // ---
        public const int constiDBBrarovel = 0;    // Jméno DB z Eidio
        public const int constiDBSync = 1;      // Jméno DB z Synchronizace
        public const int constiDBIS = 2;        // Jméno DB z Aplikace       

        // --- počet souborů které se najednou budou synchronizovat
        private const int FilesTogetherCount = 50;

        // ---
        public static int Progres;
        public static int Progres2;
        public static int Progres2Max;
        private static bool ConnectionAvailable = false;
        public static int ErrorCode = 0;
        public static string MessageProgres = "";
        public static string MessageDebug = "";
        public static string MessageError = "";

        private static bool bIgnoreProxy = false;

        // ---
        private static BackgroundWorker _bw;

        private const bool consDROPUNKNOWTABLES = false;

        public static string sError = "";

        /// <summary>Konstanty pro vyber Customeru, resp. jeho identifikace (Eidio ID customera-) z lokani db na zaklade zda je prihlasen landator user nebo uzivatel od zakaznika</summary>
        private static string getConForAdminOrClient(string sDefault, string sForAdmin, string sForNonAdmin)
        {
            string sValue = sDefault;
            // ---
            if (DI.VM_APP.isActivated)
            {
                // ---
                if (!DI.VM_APP.isLandatorUser)
                {
                    sValue = sForNonAdmin;
                }
                else
                {
                    sValue = sForAdmin;
                }
            }
            return sValue;
        }

        /// <summary> Provede syncro dane tabulky, nemaze zaznamy v IS DB, kteri by se danou synkronizaci tabulku nejaly</summary>
        public static void SyncDownloadTable(PogTableInfo _Table, ref int remainning)
        {
            // The progress counters are shared static fields and are reset for each table.
            Progres2 = 0;
            Progres2Max = 0;
            // ---
            SQLExpression sqle = new SQLExpression();
            Param param = new Param();
            PogTableInfo pog_ISZAKAZNIKI_SYNC = new PogTableInfo(APP_TABLES.tmp);
            // ---
            string sMessageDebugStart = MessageDebug;
            string sValue = "";
            Param parm = null;
            Param parm2 = null;
            // -- Ogranicení vytazenych záznamu dle typu tabulky, behem testování zmneit, při nasazeni na specifickem QA nebude možné nasazeni
            switch (_Table.Table)
            {
                // Only the warehouse code in csCurrencyKodProAkcniCeny is requested. The P1 and P2
                // groups are added only when their ids are positive.
                case APP_TABLES.eis_pricelist:
                    int iCondition = 0;
                    string sCustGroupMatka = DI.VM_APP.ID_eis_customergroup_matka.ToString();
                    string sCustGroupSpecific = DI.VM_APP.ID_CustomerGroupBody.ToString();
                    string sCustGroupB2B = DI.VM_APP.ID_CustomerGroup.ToString();
                    // --- Podminka platnosti ceniku - sklady:3-Body,2-KC
                    param.AddCondition(iCondition++, 0, "eis_warehouseid", Condition.ColumnEQUAL, csCurrencyKodProAkcniCeny);
                    // --- Podminka v závislosti na apikaci, pracovnim kontextu
                    param.AddCondition(iCondition++, 0, "eis_customergroupid", Condition.ColumnEQUAL, sCustGroupSpecific );
                    param.AddCondition(iCondition++, 0, "eis_customergroupid", Condition.ColumnEQUAL, sCustGroupB2B);
                    if (DI.VM_APP.ID_eis_customerP1Group > 0)
                        {  param.AddCondition(iCondition++, 0, "eis_customergroupid", Condition.ColumnEQUAL, DI.VM_APP.ID_eis_customerP1Group.ToString() );}
                    if (DI.VM_APP.ID_eis_customerP2Group > 0)
                        {  param.AddCondition(iCondition++, 0, "eis_customergroupid", Condition.ColumnEQUAL, DI.VM_APP.ID_eis_customerP2Group.ToString() ); }
                    param.AddCondition(iCondition++, 0, "eis_companyid", Condition.ColumnEQUAL, sCustGroupMatka); // Top company ID
                    break;
                case APP_TABLES.eis_termofdelivery:
                    // --- Podminka platnosti - vytahnout jen ty pro daný kontext- eshop
                    param.AddCondition(0, 0, "eis_eshopid", Condition.ColumnEQUAL, "1");
                    break;
                case APP_TABLES.eis_eshop:
                    // --- Podminka platnosti - vytahnout jen ty pro daný kontext - eshop
                    param.AddCondition(0, 0, "Name",Condition.ColumnEQUAL, "OS");
                    break;
                case APP_TABLES.eis_customer:
                    // --- Podminka platnosti - vytahnout jen ty co na mne odkazuji , (uživatel zákazníka) 
                    if (!DI.VM_APP.isLandatorUser)
                    {
                        // Non-landator users get only records whose extid or company equals their
                        // customer EXTID. Landator users add no condition here.
                        string sExtId = DI.VM_APP.ActivatedUser.EXTID_eis_customer;
                        param.AddCondition(0, 0, "extid", Condition.ColumnEQUAL, sExtId);
                        param.AddCondition(1, 0, "company", Condition.ColumnEQUAL, sExtId );
                    }                    
                    break;
                case APP_TABLES.agb_vrnbodovesety:
                    // NEEXISTUJICI is the value used while nobody is activated, so this and the
                    // next three cases never drop their filter.
                    sValue = getConForAdminOrClient("NEEXISTUJICI", DI.VM_APP.SelectedUser?.EXTID_eis_customer, DI.VM_APP.ActivatedUser.EXTID_eis_customer);
                    param.AddCondition(0, 0, "customerextid", Condition.ColumnEQUAL, sValue);
                    break;
                case APP_TABLES.eis_salesorder:
                    sValue = getConForAdminOrClient("NEEXISTUJICI", DI.VM_APP.SelectedUser?.EXTID_eis_customer, DI.VM_APP.ActivatedUser.EXTID_eis_customer);
                    param.AddCondition(0, 0, "cus_department", Condition.ColumnEQUAL, sValue);
                    param.AddCondition(1, 0, "cus_company", Condition.ColumnEQUAL, sValue);
                    break;
                case APP_TABLES.eis_salesorderline:
                    sValue = getConForAdminOrClient("NEEXISTUJICI", DI.VM_APP.SelectedUser?.EXTID_eis_customer, DI.VM_APP.ActivatedUser.EXTID_eis_customer);
                    //---
                    param.AddCondition(0, 0, "varchar01", Condition.ColumnEQUAL, sValue);
                    param.AddCondition(1, 0, "unit", Condition.ColumnEQUAL, sValue); // pro historii
                    break;
                case APP_TABLES.eis_salesinvoice:
                    sValue = getConForAdminOrClient("NEEXISTUJICI", DI.VM_APP.SelectedUser?.EXTID_eis_customer, DI.VM_APP.ActivatedUser.EXTID_eis_customer);
                    param.AddCondition(0, 0, "cus_department", Condition.ColumnEQUAL, sValue);
                    param.AddCondition(1, 0, "cus_company", Condition.ColumnEQUAL, sValue); // pro historii
                    break;
                case APP_TABLES.eis_contact:
                case APP_TABLES.eis_user:
                    // --- Pokud neni agb user, tak vytahnout jen ty, kde jsem to a jiné tam nejsou
                    if (!DI.VM_APP.isLandatorUser)
                    {                        
                        // Non-landator users get only their own user or contact record. Landator
                        // users add no condition.
                        string sExtId = DI.VM_APP.ActivatedUser.EXTID_eis_user;
                        param.AddCondition(0, 0, "extid", Condition.ColumnEQUAL, sExtId);                        
                    }
                    break;
                case APP_TABLES.agb_vrndealer:                    
                    sValue = "NEEXISTUJICI";
                    // --- Minimálně pro testování možnost vynutit někoho specifického
                    if (DI.VM_APP.isLandatorUser)
                    {
                        // With an empty AdminOblast a landator user adds no dealer condition.
                        if(DI.VM_APP.AdminOblast.Length > 0)
                        {
                            param.AddCondition(0, 0, "kod", Condition.ColumnEQUAL, DI.VM_APP.AdminOblast);
                        }
                    }
                    else
                    {
                        // --- neagmin pouze jeho dealera (dealer zakaznika nebo jeho matky)
                        param.AddCondition(0, 0, "customerextid", Condition.ColumnEQUAL, DI.VM_APP.ActivatedUser.EXTID_eis_customer);
                        param.AddCondition(1, 0, "customerextid", Condition.ColumnEQUAL, DI.VM_APP.ActivatedUser.EXTID_Customer_Matka);
                    }
                    break;
                case APP_TABLES.agb_vrnbodovycenik:
                    // --- vytahnout jen body_cenik pro dany kontext
                    sValue = "NEEXISTUJICI";
                    // Without activation the filter keeps NEEXISTUJICI instead of the customer
                    // EXTID.
                    if (DI.VM_APP.isActivated)
                    {
                        sValue = DI.VM_APP.EXTID_eis_customer;
                    }
                    param.AddCondition(0, 0, "mothercustomerextid", Condition.ColumnEQUAL, sValue);
                    break;
                case APP_TABLES.sysfiles:
                    // Landator users get the fixed attribute list only. Invoice files and soubor
                    // files are requested only for client users.
                    if (DI.VM_APP.isLandatorUser)
                    {
                        iCondition = 0;
                        // --- stazeni i ksnihovake nastavenni
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnmain");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "image");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "napoveda");
                        // --- stahnout i bordel
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bntop");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bntopfill");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottomfill");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottommiddle");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottomright");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottomleft");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnadvert");
                        // panely podminek
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "panelimage" );
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "panelrtf");
                        
                    }
                    else
                    {
                        // --- soubory - vytahnout jen ty s daným atributem a odaném rozsahu
                        iCondition = 0;
                        // --- stazeni vlastní faktury   
                        if( DI.VM_APP.isActivated && EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.GetPDFInvoice){
                            // Invoice files are selected by attr_name equal to the customer EXTID.
                            // They are requested only when a user is activated and SetUserCustomer
                            // has set GetPDFInvoice.
                            param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, DI.VM_APP.ActivatedUser.EXTID_eis_customer);
                        }
                        // --- stazeni i ksnihovake nastavenni
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnmain");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "image");
                        // Files with attr_name soubor are requested only when GetImage is set.
                        if (EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.GetImage) { 
                            param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "soubor");
                        }                       
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "napoveda");
                        // --- stahnout i bordel
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bntop");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bntopfill");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottomfill");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottommiddle");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottomright");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnbottomleft");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "bnadvert");
                        // panely podminek
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "panelimage");
                        param.AddCondition(iCondition++, 0, "attr_name", Condition.ColumnEQUAL, "panelrtf");
                    }
                    break;
                case APP_TABLES.agb_vrnpohyb:
                    // --- Eshop, vytáhnout jen pohyby uživatele z eshopu
                    iCondition = 0;
                    // Landator users get movements of the selected user and others get their own;
                    // both are also limited to the company EXTID.
                    if (DI.VM_APP.isLandatorUser)
                    {
                        param.AddCondition(iCondition++, 0, "zakaznikosobaid", Condition.ColumnEQUAL, DI.VM_APP.SelectedUser.EXTID_eis_customer);
                    }
                    else
                    {
                        param.AddCondition(iCondition++, 0, "zakaznikosobaid", Condition.ColumnEQUAL, DI.VM_APP.ActivatedUser.EXTID_eis_customer);
                    }
                    param.AddCondition(iCondition++, 0, "zakaznikfirmaid", Condition.ColumnEQUAL, DI.VM_APP.EXTID_eis_customer );                                        
                    break;
                // These tables add no condition.
                case APP_TABLES.agb_vrnproductstatusimage:
                    break;                
                case APP_TABLES.eis_product:
                    break;
            }            
            // ---
            MessageDebug = sMessageDebugStart + " Čtení seznam ID ze serveru";
            // The server id/MD5 list read here is what both refresh steps compare against, so it
            // has to come first.
            DBBrarovel.getBrarovelTableIDs(_Table, param, ref MessageProgres);
            int iCount = _Table.DBBrarovelMD5.Count();

            // --- Prvni vycist sync z lokalni db a porovnat prumet do tabulky isz
            MessageDebug = sMessageDebugStart + " Čtení ID ze sync";
            _Table.Datatable_SYNC_Read();
            int iSyncRowCount = _Table.SYNC.DataTable.Rows.Count;

            MessageDebug = sMessageDebugStart + " Čtení z IS";
            _Table.Datatable_DATA_Read();

            int iDataRowCount = _Table.DATA.DataTable.Rows.Count;

            // --- aktulizovat SYNC na zaklade IS, protože IS muze být editována a tím udělána nekonzistence mezi tabulkami
            refreshIsTableFromSyncTable(ref _Table);

            // --- Zapís IS
            MessageDebug = sMessageDebugStart + " Zápis IS";
            _Table.Datatable_DATA_Write(); // tabulku dat, tak jak ji mam
            _Table.Datatable_SYNC_Write(); // tabulku synkronizace ziskanou z evidia aktualizovanou na zaklade DATA

            MessageDebug = sMessageDebugStart + " Zápis Sync";
            // --- BOID Read Tables again
            _Table.Datatable_SYNC_Read();
            _Table.Datatable_SYNC_Read();
            iSyncRowCount = _Table.SYNC.DataTable.Rows.Count;
            _Table.Datatable_DATA_Read();
            iDataRowCount = _Table.DATA.DataTable.Rows.Count;

            // --- param ktery slouzi pro omezeni, ktere záznamy ci dokumenty bude stahovat z Evidia - v refreshsyncTableFromBrarovel se naplni
            parm = new Param();
            MessageDebug = sMessageDebugStart + " Test zda se bude aktualizovat";
            // Fills parm with the server ids to download; returns true when there is at least one.
            bool bUpdate = refreshSyncTableFromBrarovel(ref _Table, ref parm);
            // ---
            MessageDebug = sMessageDebugStart + " Zapis Sync";
            _Table.Datatable_SYNC_Write(); // aktualizovat ISDB
            _Table.Datatable_SYNC_Read();
            iSyncRowCount = _Table.SYNC.DataTable.Rows.Count;


            // ---
             
            parm2 = new Param();
            // parm2 takes the same object as parm, so it keeps the queued id list. The Param
            // created on the line above is discarded.
            parm2 = parm;                       
            // For ordinary tables parm gets a new empty Param and only parm2 holds the id list.
            // For sysfiles both names keep referring to the id list used for the per-file
            // downloads.
            if (_Table.TableName != "sysfiles")
            {
                parm = new Param();
            }
            // ---
            if (bUpdate)
            {
                int DatTableRowCoundOld;
                // ---
                if (_Table.TableName == "sysfiles")
                {
                    // For sysfiles parm is still the queued id list, so this is the number of
                    // files to fetch.
                    int iFileCount = parm.GetConditionCount(0, 0); // pocet souboru ke stazeni            
                    Dictionary<string, int> downloaded = new Dictionary<string, int>();
                    // Cleared so that only rows fetched in this batch are applied.
                    _Table.DBBrarovelDataTable.Clear();                   
                    // --- synchronizovat jen urcity soubory pro synchornizaci, zbytek dalsi syncho
                    if (iFileCount > FilesTogetherCount) // stahovat jen nejakou mnozinu, zbytek v dalsi synchro
                    {
                        remainning = iFileCount - FilesTogetherCount;   // pro info kolik souboru zbyva synchornizovat
                        iFileCount= FilesTogetherCount;                 // imra jich stahne jen to sto, zbytek zase dalsi stazení
                    }
                    else
                    {
                        remainning = 0;
                    }
                    Progres2Max = iFileCount;
                    // ---
                    for (int i = 0; i < iFileCount; i++)
                    {
                        Progres2 = i;
                        // --- Příprava konstatního IDečka kvuli dataadapterům - souboru
                        MessageDebug = sMessageDebugStart + " Soubory " + i.ToString() + "/" + iFileCount.ToString();
                        if (remainning > 0)
                        {
                            MessageDebug += " zbývá " + remainning.ToString();
                        }
                        // ---
                        string sEvidiId = parm.GetConditionValue(0, 0, i); // Natažení IDečka pro daný soubor (záznam)       
                        Param prm = new Param();
                        prm.AddCondition(0, 0, "id", Condition.ColumnEQUAL, sEvidiId);
                        PogTableInfo prmTable = _Table.DBBrarovelGenerateBrarovelCopyObject();
                        string sMessageProgres = "";
                        DBBrarovel.getBrarovelTableData(prmTable, prm, ref sMessageProgres);
                        _Table.DBBrarovelAddRowsFromThisTableToDBBrarovel((prmTable));

                        // Ids come from dictionary keys and are unique; a repeated id would make
                        // Add throw.
                        downloaded.Add(sEvidiId, 0);
                    }
                }
                else
                {
                    // --- Retype ze ? Brarovel v lokalni databazi IS
                    MessageDebug = sMessageDebugStart + " Čtení ze serveru";
                    // Ordinary tables are fetched whole with the filter built in the switch.
                    // fillIsTableFromBrarovelTable then applies only the rows whose id is queued
                    // in parm2.
                    DBBrarovel.getBrarovelTableData(_Table, param, ref MessageProgres);
                }
                // - Re type
                try
                {
                    MessageDebug = sMessageDebugStart + " Aktualizace dat";
                    fillIsTableFromBrarovelTable(ref _Table, ref parm2);
                }
                catch (Exception)
                {
                    throw;
                }


                int i1 = _Table.DATA.DataTable.Rows.Count;

                // ---
                DatTableRowCoundOld = _Table.DATA.DataTable.Rows.Count;
                // DATA is written and read back before the SYNC rows are built, so each SYNC row
                // records the IS id and MD5 of the row as stored.
                _Table.Datatable_DATA_Write(); // tabulku dat, tak jak ji mam

                int i2 = _Table.DATA.DataTable.Rows.Count;

                _Table.Datatable_DATA_Read();

                int i3 = _Table.DATA.DataTable.Rows.Count;
                // ---
                MessageDebug = sMessageDebugStart + " Aktualizace sync";

                fillSyncTableFromISTable(ref _Table, ref parm2);
                // ---
                
                MessageDebug = sMessageDebugStart + " Zápis sync";
                _Table.Datatable_SYNC_Write(); // tabulku synkronizace ziskanou z evidia aktualizovanou na zaklade DATA
                _Table.Datatable_SYNC_Read();
                iSyncRowCount = _Table.SYNC.DataTable.Rows.Count;
            }
        }
        
        /// <summary>
        /// Stores the flag here and in DBBrarovel; getIgnoreProxy reads the DBBrarovel copy.
        /// </summary>
        public static void setIgnoreProxy(bool _ignoreProxy)
        {                        
            bIgnoreProxy = _ignoreProxy;
            DBBrarovel.bIgnoreProxy = _ignoreProxy;

        }
        public static bool getIgnoreProxy()
        {
            return DBBrarovel.bIgnoreProxy;
        }
       
        /// <summary>
        /// Sets the flags that decide whether client users download invoice and soubor files. They
        /// only take effect if set before SyncDownloadTable runs for sysfiles.
        /// </summary>
        public static void SetUserCustomer(bool _GetPDFInvoice, bool _GetImage)
        {            
            EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.GetImage = _GetImage;            
            EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.GetPDFInvoice = _GetPDFInvoice;
        }

        private static SQLExpression getSQLExpression_table(ref BGWorkerStatusParam _bwparam,ref PogTables _PogTables, PogTableInfo _Table)
        {
            SQLExpression sqle = new SQLExpression();
            // --- Nejprve projít všechny příbuzné tabulky
            foreach (APP_TABLES at in _Table.ChildTables)
            {
                if (_PogTables.POGTables.ContainsKey(at))
                {
                    PogTableInfo pog = _PogTables.POGTables[at];
                    getSQLExpression_table(ref _bwparam, ref _PogTables, pog);
                }
            }
            // ---
            if (_bwparam.DBFilters.ContainsKey(_Table.TableName))
            {
            }
            return null;
        }

        // --- Porovnani tabulky SYNC s tabulkou Brarovel - obnovit seznam prave syncronizovanych dokumentu
        // --- Procházi všechny interní id Evidia, které byly naèteny ze serveru v Evidiu a porovnávají se s IS
        // --- Pokud se id Evidia nenachází v IS id (pokud by se jednalo o smazané záznamy), tak id Evidia je není v lokálním Evidiu a smaže se tento záznam
        // --- Pokud je shodné id, nýbrž nemá shodnou MD5 suma, tak MD5 sumu ve sync aktualizuje (!)
        // --- Neaktualizuje se IS tabulka (!), tj. pokud je na serveru změněn záznam, tak v IS se propíše aż po aplikaci z tohoto sync
        private static bool refreshSyncTableFromBrarovel(ref PogTableInfo _Table, ref Param _param)
        {
            Dictionary<string, string> dBrarovelMD5 = new Dictionary<string, string>();
            Dictionary<string, string> dISMD5 = new Dictionary<string, string>();
            // ---
            dBrarovelMD5 = _Table.DBBrarovelMD5Copy();
            // ---
            _Table.DBISMD5Actualize();
            dISMD5 = _Table.DBISMD5Copy();
            // ---
            foreach (DataRow dr in _Table.SYNC.DataTable.Rows)
            {
                // ---
                if (dr.RowState != DataRowState.Deleted)
                {
                    string sMD5Brarovel = dr["evidiomd5"].ToString();
                    string sMD5IS = dr["ismd5"].ToString();
                    // ---
                    string sBrarovelId = dr["evidioid"].ToString();
                    string sISID = dr["isid"].ToString();
                    // ---
                    if (!dBrarovelMD5.ContainsKey(sBrarovelId))   // zaznam z sync neni na serveru - mažu
                    {                      
                        dr.Delete();                        
                    }
                    else if (sMD5Brarovel == dBrarovelMD5[sBrarovelId]) // má shodné id, MD5Brarovel shoda, bude se přátím synchronizovat, tedy tuto informaci nechat v ccsync
                    {// nepotřebuji dál s~nim pracovat                       
                        dBrarovelMD5.Remove(sBrarovelId); // tento dokument se pri ist synchrotizaci nebude stahovat                                                
                    }
                }
            }                        
            // --- zápis nutných podmínek pro Brarovel, tj. Id nebo Brarovel, viz dbevidio.getevidio
            foreach (KeyValuePair<string, string> kvp in dBrarovelMD5)
            {  
                string sValue = kvp.Value;
                // Each queued id becomes one value of condition 0,0. SyncDownloadTable reads them
                // back by index, and the fill methods turn them into a lookup.
                _param.AddCondition(0, 0, "d", Condition.ColumnIN, kvp.Key);
            }
            //
            return dBrarovelMD5.Count > 0;
        }

       
        // --- obnovit sync tabulku na zakladě IS tabulky  - IS id se nenachází v evidió id => neexistuje, tedy smassu, IS md5 se neshoduje -> nelze davsnchronizovat přes SyncDOwnloadTable
        private static bool refreshIsTableFromSyncTable(ref PogTableInfo _Table)
        {
            Dictionary<string, string> dISMD5 = new Dictionary<string, string>();
            Dictionary<string, int> IDBrarovelFutureUpdate = new Dictionary<string, int>();

            // ---
            _Table.DBISMD5Actualize();
            dISMD5 = _Table.DBISMD5Copy();

            foreach (DataRow dr in _Table.SYNC.DataTable.Rows)
            {
                string sBrarovelId = dr["evidioid"].ToString();
                if (!object.Equals(sBrarovelId, null)) {

                    if (!IDBrarovelFutureUpdate.ContainsKey(sBrarovelId))
                    {
                        string sMD5IS = dr["ismd5"].ToString();
                        string sMD5Brarovel = dr["evidiomd5"].ToString();

                        // ---
                        string sISID = dr["isid"].ToString();
                        if (!dISMD5.ContainsKey(sISID))
                        { // Neni v IS, tedy smazu - Reuest pro IS tabulky obsahuji pouze matky a dve ceny ktere dockant                       
                            dr.Delete();
                        }
                        else if (_Table.DBBrarovelMD5.ContainsKey(sBrarovelId))
                        { // brarovel id je na serveru, tedy kontrola a porovnani MD5 suma s Brarovel a Sync
                            if (sMD5Brarovel == _Table.DBBrarovelMD5[sBrarovelId])
                            { // Sumy Brarovel Sync se shoduji
                                if (sMD5IS == dISMD5[sISID])
                                { // Sumy IS, sync se shoduji                                
                                    dISMD5.Remove(sISID);// není nutné s nim dál nic dělat, tento soubor se metodou StahnoutTabulku nestahuje
                                }
                                else
                                { // Sumy IS se neschoduji, tedy je zde jina verze dokumentu tedy nutne ho pove stahnout, mazu ze sync tabulky - bude se tak muset stahnout
                                    dr.Delete();
                                }
                            }
                            else
                            { // Suma v Sync se neshoduje s sumou v Evidiu, tedy je zde jiná verze nutné ji synchronizovat, zase ho smazu, bude se stahovat
                                dr.Delete();
                            }
                        }
                        else
                        { // Jinak brarovel id se v nejde nachazi na serveru, tedy neni nutne smazat se bude mazat, tedy musi se smazat v sync
                            dr.Delete();
                        }
                    }
                    else
                    { // aInak tento komplet data se nenachází into seznamu    
                        dr.Delete();
                    }
                }
                else
                { // nesedí sync, proto je k nicemu, vyhaz!
                    dr.Delete();
                }

            }
            if (dISMD5.Count > 0)
            {
                foreach (DataRow dr in _Table.DATA.DataTable.Rows)
                {
                    // ---
                    string sIsKeyValue = dr[_Table.DBISPrimaryKeyName()].ToString();
                    if (dISMD5.ContainsKey(sIsKeyValue))
                    {
                        // ---                    
                        dr.Delete();
                    }
                }
            }            
            return dISMD5.Count > 0;
        }

        /// <summary>
        /// For each DATA row whose server id is queued, stores the server MD5, the IS id and an MD5
        /// of the row over DATA.ColumnNames. It edits the SYNC row when an IS id is already mapped
        /// to that server id and adds one otherwise. These are the values both refresh steps
        /// compare on the next run. DATA rows that are not queued keep their SYNC rows untouched.
        /// </summary>
        private static bool fillSyncTableFromISTable(ref PogTableInfo _Table, ref Param parm)
        {
            // --- měním náplň v sync z is
            Progres2Max = _Table.DATA.DataTable.Rows.Count;
            Progres2 = 0;

            Dictionary<string, int> paramDic = parm.GetParmDictionary(0, 0);
            //--- aktualizovat jen ty co potřebuji
            foreach (DataRow drISDBRow in _Table.DATA.DataTable.Rows)
            {
                Progres2++;
                string sBrarovelID = drISDBRow[_Table.DBISBrarovelIdKeyName()].ToString();
                if (paramDic.ContainsKey(sBrarovelID))
                {
                    string sISID = drISDBRow[_Table.DBISPrimaryKeyName()].ToString();
                    string sMD5IS = Functions.DataRowToMD5(drISDBRow, _Table.DATA.ColumnNames);
                    // Every queued id was taken from the server MD5 list, so this lookup finds it.
                    string sMD5Brarovel = _Table.DBBrarovelMD5[sBrarovelID];
                    // ---                  
                    _Table.DBBrarovelIDToISIDActualize();
                    if (_Table.DBBrarovelIDToISID.ContainsKey(sBrarovelID))
                    { // mám tento záznam, editovat - má vztah
                        _Table.DBSyncDataTableEditRow(sBrarovelID, sMD5Brarovel, sISID, sMD5IS);
                    }
                    else
                    { // nemá vztah, přidat
                        _Table.DBSyncDataTableAddRow(sBrarovelID, sMD5Brarovel, sISID, sMD5IS);
                    }
                }
            }
            // ---
            return true;
        }
        // --- Naplnit / nebo updakte tabulku IS hodnotuami z Evidia
        private static bool fillIsTableFromBrarovelTable(ref PogTableInfo _Table, ref Param _parm)
        {
            Dictionary<string, string> dBrarovelMD5 = new Dictionary<string, string>();
            Dictionary<string, string> dISMD5 = new Dictionary<string, string>();

            // ---
            dBrarovelMD5 = _Table.DBBrarovelMD5Copy();
            // ---
            _Table.DBISMD5Actualize();
            dISMD5 = _Table.DBISMD5Copy();

            // ---
            _Table.DBBrarovelIDToISIDActualize();
            // ---
            Progres2Max = _Table.DBBrarovelDataTable.Rows.Count;
            Progres2 = 0;

            // ----------------------------------------
            Dictionary<string, int> paramDic = _parm.GetParmDictionary(0, 0);
            //--- aktualizovat jen ty co potřebuji
            foreach (DataRow drBrarovelDBRow in _Table.DBBrarovelDataTable.Rows)
            {
                Progres2++;
                // ---
                if (drBrarovelDBRow.RowState != DataRowState.Deleted)
                {                   
                    string sBrarovelID = drBrarovelDBRow[_Table.DBBrarovelPrimaryKeyName()].ToString();
                    if (paramDic.ContainsKey(sBrarovelID))
                    {
                        // ---
                        string sMD5Brarovel = dBrarovelMD5[sBrarovelID];
                        // ---
                        string sISID = "";
                        Int32 iAddOrUpdate = 1;  // 1 - přidat, 0 - aktualizat
                        //
                        if (_Table.DBBrarovelIDToISID.ContainsKey(sBrarovelID))
                        {
                            sISID = _Table.DBBrarovelIDToISID[sBrarovelID];
                            iAddOrUpdate = 0;
                        }
                        // ---
                        if (iAddOrUpdate == 1)
                        {
                            _Table.DBBrarovelCopyRowToDBIS(drBrarovelDBRow, sBrarovelID);
                        }
                        else
                        {
                            _Table.DBBrarovelUpdateRowToDBIS(drBrarovelDBRow, sBrarovelID, sISID);
                        }
                    }
                }                
            }
            return true;            
        }

        // ----
        private static void bw_RunWorkerCompleted(object sender,
    RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                Console.WriteLine("You canceled!");
            }
            else if (e.Error != null)
            {
                Console.WriteLine("Worker exception: " + e.Error.ToString());
            }
            else
            {
                Console.WriteLine("Complete: " + e.Result);      // from DoWork
            }
        }
        private static void bw_ProgressChanged(object sender,
            ProgressChangedEventArgs e)
        {
            Console.WriteLine("Reached " +
                    e.ProgressPercentage + "%");
            // Keeps the last reported percentage in the shared Progres field.
            Progres = e.ProgressPercentage;
        }

        // ---
        public static void ClearRegistration()
        {
            DBUniversal.ClearRegistration();
        }
        /// <summary>
        /// A landator user is checked against the selected user's databases, and everyone else
        /// against their own. Both private and public data must be ready, and the &amp;&amp; skips
        /// the public check once the private one fails.
        /// </summary>
        public static bool isApplicationReady(ref string sError)
        {
            // --- Admin může mít další kontext

            string sExtIDUserPrivate = DI.VM_APP.ActivatedUser.EXTID_eis_user;
            string sExtIDCustomerPrivate = DI.VM_APP.ActivatedUser.EXTID_eis_customer;
            if (DI.VM_APP.isLandatorUser)
            {
                sExtIDUserPrivate = DI.VM_APP.SelectedUser.EXTID_eis_user;
                sExtIDCustomerPrivate = DI.VM_APP.SelectedUser.EXTID_eis_customer;
            }

            // ---
            return DBUniversal.isDatabaseReady(SE.DBType.PRIVATE_DATA, sExtIDUserPrivate, sExtIDCustomerPrivate, ref sError) &&
                DBUniversal.isDatabaseReady(SE.DBType.PUBLIC_DATA, sExtIDUserPrivate, sExtIDCustomerPrivate, ref sError);
        }

        private static void UploadTable()
        {

        }
    }

}
