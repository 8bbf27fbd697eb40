/*
 * Runs the app's startup data synchronization as a WPF view model. At runtime the constructor arms
 * a 500 ms DispatcherTimer, and its first tick stops the timer and calls ExecuceSynchronizeAsync.
 * That method refreshes the user state, turns activation, admin and user flags into a SyncRunType,
 * and runs the matching routine. Most routines report to the hub, validate or migrate the database
 * where needed, and flag the private database as corrupted around executeSync so that only a
 * finished sync clears the flag. executeSync checks the server and then calls downloadAll, which
 * picks tables by mode, downloads them and updates Progress; routines catch its exceptions into
 * App_Error and the Error page.
 */
namespace EvraDor.ViewModels;

using EvraDor;
using EvraDor.Data;
using EvraDor.DataModels;
using EvraDor.DI;
using EvraDor.G;
using U = EvraDor.G.U;
using EvraDor.HUB;
using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using static EvraDor.Synchronizator.Classes.SE;
using SyncRunType = EvraDor.E.SyncRunType;
using Microsoft.EntityFrameworkCore;
using PRITENIX;
using OS_LandaTor_Dalteto.Synchronizator;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents.Serialization;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using static EvraDor.G.U;
using static EvraDor.DI.DI;
using static PRITENIX.VM_base;
using static System.Net.Mime.MediaTypeNames;

/// <summary>
/// Holds the sync progress, the running flag and the timer that starts synchronization; the hub,
/// database and navigation calls all go through shared static helpers.
/// </summary>
public class VM_Synchronize : VM_base {
    /// <summary>
    /// Backing value for Progress, a rough percentage that downloadAll raises in whole steps of 100
    /// divided by the table count.
    /// </summary>
    private int mProgres;
    /// <summary>
    /// Raises PropertyChanged only when the value really changes, so repeating the same percentage
    /// does not notify the view.
    /// </summary>
    public int Progress {
        get { return mProgres; }
        set {
            if (mProgres == value)
                return;
            mProgres =  value;
            OnPropertyChanged(nameof(Progress));
        }
    }

    private bool isSyncRunning;
    /// <summary>
    /// Passed as an expression to RunCommandAsync for the whole sync run; it notifies only when the
    /// value changes.
    /// </summary>
    public bool SynchronizationIsRunning { 
        get { return isSyncRunning; }
        set {
            if (value == isSyncRunning)
                return;
            isSyncRunning = value;
            OnPropertyChanged(nameof(SynchronizationIsRunning));
        } 
    }



    /// <summary>
    /// One-shot trigger for synchronization: the tick handler disables it, and in this class only
    /// EnableTimer starts it again.
    /// </summary>
    DispatcherTimer _TimerSynchronizatoru = new DispatcherTimer();
    public void DisableTimer() {
        _TimerSynchronizatoru.Stop();
    }
    public void EnableTimer() {
        if (_TimerSynchronizatoru.IsEnabled == false)
            _TimerSynchronizatoru.Start();
    }
    /// <summary>
    /// IsEnabled is set before the handler is attached, but the first Tick can only run once the
    /// dispatcher regains control, so the handler is in place by then.
    /// </summary>
    void SetTimerInterrupts() {
        _TimerSynchronizatoru.IsEnabled = true;
        _TimerSynchronizatoru.Interval = TimeSpan.FromMilliseconds(500);
        _TimerSynchronizatoru.Tick += OnTimerTick;
    }
    /// <summary>
    /// The timer is disabled before the await so that a long sync cannot be started again by later
    /// ticks. After the run, DISABLE_Sync is checked again because downloadAll can return early
    /// without throwing when syncing is disabled, and that case must still end on the Error page.
    /// </summary>
    async void OnTimerTick(object? sender, EventArgs e) {
        _TimerSynchronizatoru.IsEnabled = false;

        await ExecuceSynchronizeAsync();
        if (OS_LandaTor_Dalteto.Synchronizator.mSync.DISABLE_Sync ) {
            DI.VM_APP.GoToPage(ApplicationPage.Error);
        }
    }



    /// <summary>
    /// The timer is armed only at runtime, so design-time instances of the view model start no
    /// synchronization.
    /// </summary>
    public VM_Synchronize() {
        if (LicenseManager.UsageMode == LicenseUsageMode.Runtime) {
            SetTimerInterrupts();
        }
    }

    /// <summary>
    /// The order of checks sets the priority: lack of activation wins over everything, then
    /// non-admin users split on whether their user is already in the database, and admins split on
    /// whether a user is selected. Example: activated, not admin, user in DB gives USER_FREE_FULL;
    /// activated admin with no selected user gives MISSING_ADMIN_FREE_AND_USER. UNDEFINED is never
    /// returned.
    /// </summary>
    SyncRunType GetRunType(bool isActivated, bool isAdmin, bool isUserExistInDB, bool isSelectedUser) {
        if (!isActivated) { // neni aktivovano
            return SyncRunType.UNACTIVATED;
        } else if (!isAdmin) {
            if (!isUserExistInDB) {
                return SyncRunType.USER_FREE_AND_USER;
            } else {
                return SyncRunType.USER_FREE_FULL;
            }
        } else if (isSelectedUser) {
            return SyncRunType.ADMIN_USER_SET;
        }else {
            return SyncRunType.MISSING_ADMIN_FREE_AND_USER;
        }
    }

    async Task UNACTIVATED() {
        var actHash = DB.getActKeyHASH(SE.DBType.PRIVATE_DATA);
        HUB.APP_HUB.CLIENT__FOR_HUB__Allowed(SecurityNew.GetActiveGuid(), SecurityNew.GetNextGuid(), SecurityNew.StaticGuid, SecurityNew.GetAppId(), SecurityNew.GetFutureAppId(), actHash, "2.9.1", VM_APP.USERCODE);

        //2. stazeni tabulek, ktere jsou public a pouziva je FREE verze (eshop) 
        DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
        // Only public tables are fetched (FREE mode). On failure the error is stored but
        // navigation still goes to the Activation page, and the private database keeps its
        // corrupted flag.
        try {
            await executeSync(SE.SyncExecute.FREE);
            DB.SetDBOk(SE.DBType.PRIVATE_DATA);
        } catch (Exception exc) {
            string message = exc.Message;
            VM_APP.App_Error = "CHYBA " + message;
            if (Debugger.IsAttached) Debugger.Break();
        }



        VM_APP.GoToPage(ApplicationPage.Activation);
    }

    /// <summary>
    /// Non-admin user not yet in the database: the user-select tables are fetched first so setUsers
    /// can see the user, and the remaining private tables follow in a second pass.
    /// </summary>
    async Task USER_FREE_AND_USER() {
        var actHash = DB.getActKeyHASH(SE.DBType.PRIVATE_DATA);
        HUB.APP_HUB.CLIENT__FOR_HUB__Allowed(SecurityNew.GetActiveGuid(), SecurityNew.GetNextGuid(), SecurityNew.StaticGuid, SecurityNew.GetAppId(), SecurityNew.GetFutureAppId(), actHash, "2.9.1",VM_APP.USERCODE);

        // Applies pending Entity Framework migrations before any table is validated or filled.
        using(var ctxt = new ApplicationDBContext()) { 
            ctxt.Database.Migrate();
        }

        // If validation fails, only App_Error is set and the method returns with no page change
        // and no sync.
        if(!SG.init(SE.ValidateExecute.ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE)) {
            VM_APP.App_Error= "Nelze validovat databázi FREE";
            return;
        }

        // The corrupted flag is set before each sync and cleared only after it succeeds, so an
        // interrupted or failed download leaves the private database marked as corrupted.
        DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
        try { 
            await executeSync(SE.SyncExecute.USER_SELECT); 
        }  catch (Exception exc) {
            Debugger.Break();
            VM_APP.App_Error = "CHYBA " + exc.Message;
            VM_APP.GoToPage(ApplicationPage.Error);
            return;
        }
        DB.SetDBOk(SE.DBType.PRIVATE_DATA);

        // Public data is attached only after the first sync has succeeded, and setUsers then
        // reloads the users from the merged data.
        DB.AttachPublicToPrivate();

        VM_APP.setUsers(out var isLandaTorUserInDB);
        //3. stazeni tabulek, ktere jsou private a nepouziva je FREE verze (eshop)
        DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
        // NON_FREE covers the activated private tables again plus the individual client tables.
        try { 
            await executeSync(SE.SyncExecute.NON_FREE);
        }  catch (Exception exc) {
            Debugger.Break();
            VM_APP.App_Error = "CHYBA " + exc.Message;
            VM_APP.GoToPage(ApplicationPage.Error);
            return;
        }
        DB.SetDBOk(SE.DBType.PRIVATE_DATA);
        SyncDone_GotoApp();
    }
    /// <summary>
    /// Non-admin user already in the database: a single FULL sync fetches every non-local table.
    /// </summary>
    async Task USER_FULL() {
        var actHash = DB.getActKeyHASH(SE.DBType.PRIVATE_DATA);
        HUB.APP_HUB.CLIENT__FOR_HUB__Allowed(SecurityNew.GetActiveGuid(), SecurityNew.GetNextGuid(), SecurityNew.StaticGuid , SecurityNew.GetAppId(), SecurityNew.GetFutureAppId(), actHash, "2.9.1", VM_APP.USERCODE);

        if(!SG.init(SE.ValidateExecute.ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE)) {
            VM_APP.App_Error = "Nelze validovat databázi FREE";
            return;
        }

        // Unlike the previous routine, migration runs after validation and inside a try, so a
        // migration failure is routed to the Error page.
        try {
            using(var ctxt = new ApplicationDBContext()) {
                ctxt.Database.Migrate();
            }
        } catch (Exception ex) {
            Debugger.Break();
            VM_APP.App_Error = "CHYBA " + ex.Message;
            VM_APP.GoToPage(ApplicationPage.Error);
            return;
        }
        DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
        try { 
            await executeSync(SE.SyncExecute.FULL); 
        }  catch (Exception exc) {
            Debugger.Break();
            VM_APP.App_Error = "CHYBA " + exc.Message;
            VM_APP.GoToPage(ApplicationPage.Error);
            return;
        }
        DB.SetDBOk(SE.DBType.PRIVATE_DATA);

        DB.AttachPublicToPrivate();

        VM_APP.setUsers(out var isLandaTorUserInDB);


        SyncDone_GotoApp();
    }
    /// <summary>
    /// Admin without a selected customer: public and activated tables are fetched, users are
    /// reloaded, and the admin is sent to choose a customer. No validation or migration runs here.
    /// </summary>
    async Task MISSING_ADMIN_FREE_AND_USER() {
        var actHash = DB.getActKeyHASH(SE.DBType.PRIVATE_DATA);
        HUB.APP_HUB.CLIENT__FOR_HUB__Allowed(SecurityNew.GetActiveGuid(), SecurityNew.GetNextGuid(), SecurityNew.StaticGuid, SecurityNew.GetAppId(), SecurityNew.GetFutureAppId(), actHash, "2.9.1", VM_APP.USERCODE);

        DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
        try { await executeSync(SE.SyncExecute.FREE_AND_USER_SELECT); }  catch (Exception exc) {
            VM_APP.App_Error = "CHYBA " + exc.Message;
            VM_APP.GoToPage(ApplicationPage.Error);
            return;
        }
        DB.SetDBOk(SE.DBType.PRIVATE_DATA);

        DB.AttachPublicToPrivate();
        VM_APP.setUsers(out var isLandaTorUserInDB);

        VM_APP.GoToPage(ApplicationPage.SelectCustomer);
    }
    /// <summary>
    /// synchronizace predvybraneho uzivatele z adminu - synchronizuje tabulky Individualni
    /// </summary>
    async Task ADMIN_USER_SET() {
        // The admin databases stay connected across validation, sync and attach, and are
        // disconnected only on the success path. Migration runs last, after the individual data
        // has been attached.
        DB.connectAdminDBs();
        if(!SG.init(SE.ValidateExecute.ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE)) {
            VM_APP.App_Error = "Nelze validovat databázi FREE";
            return;
        }

        DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
        try {
            await executeSync(SE.SyncExecute.USER_DATA);
        }  catch (Exception exc) {
            VM_APP.App_Error = "CHYBA " + exc.Message;
            VM_APP.GoToPage(ApplicationPage.Error);
            return;
        }
        DB.SetDBOk(SE.DBType.PRIVATE_DATA);
        DB.AttachIndividualToPrivate();
        DB.disconnectAdminDBs();

        using (var ctxt = new ApplicationDBContext()) {
            ctxt.Database.Migrate();
        }

        SyncDone_GotoApp();

    }
    /// <summary>
    /// Logs a usage event whose label depends on whether the current user is a LandaTor user, then
    /// opens the Info page.
    /// </summary>
    private void SyncDone_GotoApp() {
        if(VM_APP.isLandatorUser) {
            U.AppCenterEvent_User_Customer_Hour("Data LandaTor uživatelů");

        } else {
            U.AppCenterEvent_User_Customer_Hour("Data koncových uživatelů");
        }
        VM_APP.GoToPage(ApplicationPage.Info);
    }






    /// <summary>
    /// Entry point for one full sync run, started by the timer tick.
    /// </summary>
    public async Task ExecuceSynchronizeAsync() {
        await RunCommandAsync(() => SynchronizationIsRunning    , async () => {
                
            // Reloads users first so that isLandaTorUserInDB and SelectedUser reflect the current
            // database before the run type is chosen.
            VM_APP.setUsers(out bool isLandaTorUserInDB);
            var oVybranyUzivatl = VM_APP.SelectedUser;
            var boIsCustomerSelected = (oVybranyUzivatl  is not null);

            // The admin argument of GetRunType receives isLandatorUser.
            var eRunType = GetRunType(VM_APP.isActivated, VM_APP.isLandatorUser, isLandaTorUserInDB, boIsCustomerSelected);

            // Each recognised run type awaits its routine and returns, so only one routine runs
            // per call.
            switch (eRunType) {
                case SyncRunType.UNACTIVATED:
                    await UNACTIVATED();
                    return;

                case SyncRunType.USER_FREE_AND_USER:
                    await USER_FREE_AND_USER();
                    return;

                case SyncRunType.USER_FREE_FULL:
                    await USER_FULL();
                    return;

                case SyncRunType.UNDEFINED:
                    Debugger.Break();
                    break;
                case SyncRunType.ADMIN_USER_SET:
                    await ADMIN_USER_SET();
                    return;
                case SyncRunType.MISSING_ADMIN_FREE_AND_USER:
                    await MISSING_ADMIN_FREE_AND_USER();
                    return;
                default:
                    break;
            }




            var boIsActivated = VM_APP.isActivated;
            var boIsLandator = VM_APP.isLandatorUser;



            if (VM_APP.SelectedUser is not null) {
                if (boIsActivated) {  
                    if (boIsLandator) {

                        DB.connectAdminDBs();
                        if(!SG.init(SE.ValidateExecute.ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE)) {
                            VM_APP.App_Error= "Nelze validovat databázi FREE";
                            return;
                        }

                        DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
                        try { await executeSync(SE.SyncExecute.USER_DATA); }  catch  { }
                            finally {
                            DB.SetDBOk(SE.DBType.PRIVATE_DATA);
                        }
                        DB.AttachIndividualToPrivate();
                        DB.disconnectAdminDBs();

                        using (var ctxt = new ApplicationDBContext()) {
                            ctxt.Database.Migrate();
                        }

                        SyncDone_GotoApp();

                    } else { // ost. uzivatel   
                        VM_APP.GoToPage(ApplicationPage.Error);
                    }

                    return;
                } else { // to by se nemelo stat - skoncilo by to pri UNACTIVATED
                    VM_APP.GoToPage(ApplicationPage.Error);
                    return;
                }
            } else if (VM_APP.ActivatedUser is null) {
                VM_APP.setUsers(out isLandaTorUserInDB);

                var actHash = DB.getActKeyHASH(SE.DBType.PRIVATE_DATA);
                HUB.APP_HUB.CLIENT__FOR_HUB__Allowed(SecurityNew.GetActiveGuid(), SecurityNew.GetNextGuid(), SecurityNew.StaticGuid, SecurityNew.GetAppId(), SecurityNew.GetFutureAppId(), actHash, "2.9.1", VM_APP.USERCODE);


                bool FreeSynced  = false;
                if(isLandaTorUserInDB == false) {
                    if(FreeSynced)  { await executeSync(SE.SyncExecute.USER_SELECT);}
                    else            { await executeSync(SE.SyncExecute.FREE_AND_USER_SELECT); FreeSynced = true; }
                }

                VM_APP.setUsers(out isLandaTorUserInDB);
                if (!VM_APP.isActivated) {
                    HUB.APP_HUB.CLI_2_HUB_RequestActivationV3(SecurityNew.GetAppId(), SecurityNew.GetFutureAppId(), SecurityNew.StaticGuid, "----", "Bez kódu");

                    VM_APP.GoToPage(ApplicationPage.Activation);
                    return;
                }

                DB.SetDBCorupted(SE.DBType.PRIVATE_DATA);
                try { 
                    if(VM_APP.isLandatorUser) {

                        if (FreeSynced)  { await executeSync(SE.SyncExecute.USER_SELECT);}
                        else { await executeSync(SE.SyncExecute.FREE_AND_USER_SELECT); }
                    }
                    else {
                    
                        if(!SG.init(SE.ValidateExecute.ROAMING_TABLES_DB__INDIVIDUAL_OR_PRIVATE)) {
                            VM_APP.App_Error = "Nelze validovat databázi FREE";
                            return;
                        }

                        if (FreeSynced)
                            { await executeSync(SE.SyncExecute.NON_FREE); }
                        else 
                            { await executeSync(SE.SyncExecute.FULL); }
                    } 
                }  catch { }
                finally {
                    DB.SetDBOk(SE.DBType.PRIVATE_DATA);
                }

                DB.AttachPublicToPrivate();
                if (VM_APP.isLandatorUser) {  //  zadne presypani (stazeni public tabulek uz je)
                    VM_APP.GoToPage(ApplicationPage.SelectCustomer);
                } else { //se synchem
                    SyncDone_GotoApp();
                }
            }
        });

    }

    /// <summary>
    /// Every routine's sync goes through here. With no server response, the message is stored in
    /// App_Error and also thrown, and callers prefix it with CHYBA.
    /// </summary>
    private async Task executeSync(SyncExecute exec) {
        if (checkConnection()) {
            await downloadAll(exec);
        } else {
            VM_APP.App_Error = "Zkontrolujte připojení k internetu ! Nelze se ořipojit k serveru.";
            throw new Exception(VM_APP.App_Error);
        }
    }
    /// <summary>
    /// Uses the eis_eshop table as a probe: its local copy is cleared, its IDs are requested from
    /// the server, and the connection counts as working only if at least one row came back. A
    /// reachable server with an empty eis_eshop table therefore reads as no connection. The
    /// progress message is discarded.
    /// </summary>
    private bool checkConnection() {
        PogTableInfo tableinfo = SG.ExistujiciTabulky[APP_TABLES.eis_eshop];
        tableinfo.DBBrarovelDataTable.Clear();
        string sMessageProgres = "";
        checkTable(tableinfo, ref sMessageProgres);
        return tableinfo.DBBrarovelDataTable.Rows.Count > 0;
    }
    private void checkTable(PogTableInfo _Table, ref string MessageProgres) {

        DBBrarovel.getBrarovelTableIDs(_Table, new Param(), ref MessageProgres);
    }



    /// <summary>
    /// Maps a sync mode to the tables it covers; only the keys matter and every value is false.
    /// Local tables are always skipped. FULL takes every non-local table; FREE_AND_USER_SELECT is
    /// the union of FREE and USER_SELECT; NON_FREE is the union of USER_SELECT and USER_DATA.
    /// Example: a table targeting PRIVATE_ACTIVATED falls under FULL, FREE_AND_USER_SELECT,
    /// NON_FREE and USER_SELECT.
    /// </summary>
    private Dictionary<APP_TABLES, bool> SetToSyncTable(SyncExecute _syncToExecute) {
        Dictionary<APP_TABLES, bool> ret = new Dictionary<APP_TABLES, bool>();
        foreach (var kvp in SG.ExistujiciTabulky) {
            var key = kvp.Key;
            var item = kvp.Value;
            // Keys come from an existing dictionary, so Add can never meet a duplicate key.
            if (item.SyncType != SyncType.Local) {
                switch (_syncToExecute) {
                    case SyncExecute.FULL:
                        ret.Add(key, false);
                        break;
                    case SyncExecute.FREE:
                        if (item.DATA_Target == DATA_DBTarget.PUBLIC) {
                            ret.Add(key, false);
                        }
                        break;
                    case SyncExecute.FREE_AND_USER_SELECT:
                        if (item.DATA_Target == DATA_DBTarget.PUBLIC || item.DATA_Target == DATA_DBTarget.PRIVATE_ACTIVATED) {
                            ret.Add(key, false);
                        }
                        break;
                    case SyncExecute.NON_FREE:
                        if (item.DATA_Target == DATA_DBTarget.PRIVATE_ACTIVATED || item.DATA_Target == DATA_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PRIVATE) {
                            ret.Add(key, false);
                        }
                        break;
                    case SyncExecute.USER_SELECT:
                        if (item.DATA_Target == DATA_DBTarget.PRIVATE_ACTIVATED) {
                            ret.Add(key, false);
                        }
                        break;
                    case SyncExecute.USER_DATA:
                        if (item.DATA_Target == DATA_DBTarget.ADMIN_INDIVIDUAL__CLIENT_PRIVATE) {
                            ret.Add(key, false);
                        }
                        break;
                    // Any mode not listed here fails loudly instead of returning an empty
                    // selection.
                    default:
                        throw new Exception("Unexpected exception 1");
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Downloads the selected tables in passes and keeps SyncStatus at Corrupt until the loop ends.
    /// If syncing is disabled, the method returns without throwing and without setting OK.
    /// </summary>
    private async Task downloadAll(SyncExecute _syncToExecute) {
        if (OS_LandaTor_Dalteto.Synchronizator.mSync.DISABLE_Sync) {
            VM_APP.GoToPage(ApplicationPage.Error);
            return;
        }

        Dictionary<APP_TABLES, bool> ToDoTables = SetToSyncTable(_syncToExecute);
        Dictionary<APP_TABLES, int> DownloadedTables = new Dictionary<APP_TABLES, int>();

        int iLastCount = -1;
        DB.SyncStatus = SE.SyncStatusType.Corrupt;
        int iTables = ToDoTables.Count;
        // Integer division: with 7 tables Add is 14, so Progress steps 0, 14, ... 84 and is not
        // set to 100 here. With zero selected tables this throws DivideByZeroException, which
        // reaches the caller's catch through executeSync.
        int Add = 100 / iTables;
        Progress = 0;
        int i = 0;
        // iLastCount starts at -1, so the first pass always runs. Another pass runs only while
        // some tables are still missing and the previous pass added at least one. Tables whose
        // SyncType is not Cloud_2_DB are never added, so the loop ends on the pass after the last
        // one that made progress, rather than waiting for them.
        while (DownloadedTables.Count != ToDoTables.Count && iLastCount != DownloadedTables.Count) {
            iLastCount = DownloadedTables.Count;
            if (OS_LandaTor_Dalteto.Synchronizator.mSync.DISABLE_Sync) {
                return;
            }
            foreach (var kvp in ToDoTables) {
                PogTableInfo _Table = SG.ExistujiciTabulky[kvp.Key];
                // Progress comes from the tables done so far before each table is handled, so it
                // lags one table behind the work in progress.
                i = DownloadedTables.Count();
                Progress = i * Add;
                // The await hands control back to the dispatcher for a moment, giving the view a
                // chance to show the new Progress between the blocking download calls.
                await Task.Delay(30);
                if (_Table.SyncType == SyncType.Cloud_2_DB) {

                    APP_TABLES _Stahnuto = kvp.Key;
                    if (DownloadedTables.ContainsKey(_Table.Table) == false) {

                        int _DBRowCount = 0;

                        if (OS_LandaTor_Dalteto.Synchronizator.mSync.DISABLE_Sync) {
                            return;
                        }

                        OS_LandaTor_Dalteto.Synchronizator.mSync.SyncDownloadTable(_Table, ref _DBRowCount);
                        // sysfiles is downloaded repeatedly for as long as the reported row count
                        // stays above zero. Every other table is downloaded once per run.
                        while (_Stahnuto == APP_TABLES.sysfiles && _DBRowCount > 0) {
                            if (OS_LandaTor_Dalteto.Synchronizator.mSync.DISABLE_Sync) {
                                return;
                            }
                            OS_LandaTor_Dalteto.Synchronizator.mSync.SyncDownloadTable(_Table, ref _DBRowCount);
                        }
                        // Marks the table as done so that later passes skip it and the pass
                        // counter can see progress.
                        DownloadedTables.Add(_Stahnuto, 0);

                    }

                }


            }
        }




        // Reached only when the loop ends without an early return. The status becomes OK even if
        // some selected tables, such as those not of type Cloud_2_DB, were never downloaded.
        DB.SyncStatus = SE.SyncStatusType.OK;


    }


}
