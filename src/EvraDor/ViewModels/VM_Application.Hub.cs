using EvraDor.Data;
using EvraDor.E;
using EvraDor.Models.HelperClasses;
using EvraDor.Synchronizator.Models;
using LandaTor_Dalteto.G;
using MelriRex.HUB;
using Newtonsoft.Json;
using System.Collections.Concurrent;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Stav a zprávy HUBu: chyba aplikace, zámky přijímačů, stav skladu, sdílené objednávky,
    /// stavy odeslaných objednávek, dovykrytí a časovač stahování souborů (DATAID).
    /// </summary>
    public partial class VM_Application
    {
        /// <summary>Důvod přechodu na stránku Error (VM_Error.APP_Error_Type)</summary>
        ApplicationErrors _APP_Error_type = ApplicationErrors.NONE;
        public ApplicationErrors APP_Error_type { get => _APP_Error_type; set { if (_APP_Error_type == value) return; _APP_Error_type = value; OnPropertyChanged(); } }

        /// <summary>Zámek příjmu nastavení aplikace a sdílených objednávek (HUB_Instance.CallWithLock, Monitor.TryEnter)</summary>
        public readonly object _lockFor_APP_Setting_Receiver = new object();

        /// <summary>Zámek příjmu souborů DATAID (HUB_Instance.CallWithLock, Monitor.TryEnter)</summary>
        public readonly object _lockFor_DATAID_Receiver = new object();

        #region SKLAD

        readonly object _lockFor_Tis = new object();

        /// <summary>
        /// Stav skladu, který se právě uplatňuje na AllProducts. Dokud má položky, HUB_Instance
        /// každý další stav jen řadí do Fronta_Tis; ApplyTis jej po uplatnění vyprázdní.
        /// </summary>
        TransportIntervals _Tis = new TransportIntervals();
        public TransportIntervals Tis { get => _Tis; set { if (object.Equals(_Tis, value)) return; _Tis = value; OnPropertyChanged(); } }

        /// <summary>Stavy skladu přijaté během uplatňování Tis</summary>
        public ConcurrentQueue<TransportIntervals> Fronta_Tis { get; } = new ConcurrentQueue<TransportIntervals>();

        /// <summary>
        /// Uplatní Tis na AllProducts podle skladu uživatele (Warehouse_Kod KES / RPS) a pak postupně
        /// i stavy čekající ve Fronta_Tis; nakonec Tis vyprázdní, aby další stav šel rovnou.
        /// Bez načtených produktů Tis ponechá na později.
        /// </summary>
        public void ApplyTis()
        {
            // The lock lets only one caller apply states at a time. A state that arrives meanwhile
            // waits in Fronta_Tis.
            lock (_lockFor_Tis)
            {
                // Without products nothing is applied and Tis is kept as it is, so a later call
                // can apply it.
                if (AllProducts == null || AllProducts.Count == 0)
                {
                    return;
                }
                // The wait blocks, so the queue is drained while the lock is held and states are
                // applied in the order they arrived.
                do
                {
                    // stav skladu na produkty uplatňuje HUB_Instance.ReceiveFullWarehouse (proběhne synchronně)
                    EvraDor.HUB.HUB_Instance.ReceiveFullWarehouse(Tis).GetAwaiter().GetResult();
                    // An empty queue leaves an empty Tis, which ends the loop. That empty Tis is
                    // what lets the next state be applied directly.
                    Tis = Fronta_Tis.TryDequeue(out TransportIntervals dalsi) ? dalsi : new TransportIntervals();
                }
                while (Tis.Items.Count > 0);
            }
        }

        #endregion

        #region SDILENE_OBJEDNAVKY

        /// <summary>Sdílené objednávky přijaté od HUBu (rozpracované sloty téhož uživatele z jiných instalací)</summary>
        Transport_SHARED_ORDERS _PRIJATO_SharedOrders;
        public Transport_SHARED_ORDERS PRIJATO_SharedOrders { get => _PRIJATO_SharedOrders; set { if (object.Equals(_PRIJATO_SharedOrders, value)) return; _PRIJATO_SharedOrders = value; OnPropertyChanged(); } }

        /// <summary>
        /// Přepíše sloty objednávek (Order01..05, OrderT*) přijatými sdílenými objednávkami, které jsou
        /// novější než slot (Edited proti DateTime_Edited), a uloží je; vybraný slot znovu promítne do sortimentu.
        /// Volá se na vlákně UI.
        /// </summary>
        public void Apply_SharedOrders()
        {
            if (PRIJATO_SharedOrders?.ORDERS == null)
            {
                return;
            }
            using ApplicationDBContext db = new ApplicationDBContext();
            foreach (Transport_SHARED_ORDER shared in PRIJATO_SharedOrders.ORDERS)
            {
                eis_salesorder order = eis_salesorder.GetOrderByType(shared.OrderType);
                // Only a strictly newer copy is taken. A received copy with the same Edited as the
                // slot, such as the slot's own version coming back, changes nothing.
                if (order == null || shared.Edited <= order.DateTime_Edited)
                {
                    continue;
                }
                // A null or empty NoteInt deserializes to null, so a fresh note is started. Null
                // Items become an empty order.
                LocalOrderNoteInt noteInt = JsonConvert.DeserializeObject<LocalOrderNoteInt>(order.NoteInt ?? "") ?? new LocalOrderNoteInt();
                noteInt.LocalOrder = shared.Items ?? new Dictionary<string, int>();
                order.NoteInt = JsonConvert.SerializeObject(noteInt);
                order.LocalLines = noteInt.LocalOrder;
                order.Name = shared.Name;
                order.Note = shared.Note;
                order.Payment = shared.Payment;
                order.Delivery = shared.Delivery;
                order.ExtId_DeliveryAddress = shared.ExtId_DeliveryAddress;
                order.DateTime_Edited = shared.Edited;
                // The received version came from the HUB, so it is not queued to be shared again.
                order.UploadOrder = false;
                order.RE_SetOrder();
                db.LocalSalesOrders.Update(order);
            }
            // All changed slots are saved at once. If no received order is newer, nothing is
            // written.
            db.SaveChanges();
        }

        #endregion

        #region ODESLANE_OBJEDNAVKY

        readonly object _lockFor_LocalOrders = new object();

        /// <summary>
        /// Změní odeslanou objednávku s LocalId = sOrderID (id, pod kterým ji klient poslal HUBu)
        /// v LocalOrders, nebo není-li tam, v úložišti LocalSalesOrders, a změnu uloží.
        /// </summary>
        void ZmenOdeslanouObjednavku(string sOrderID, Func<eis_salesorder, bool> zmena)
        {
            // An ID that is not a number is ignored. The client sends LocalId as text.
            if (!long.TryParse(sOrderID, out long localId))
            {
                return;
            }
            lock (_lockFor_LocalOrders)
            {
                using ApplicationDBContext db = new ApplicationDBContext();
                // The in-memory instance from LocalOrders is preferred, so the object on screen
                // gets the change. The database copy is used only when LocalOrders does not hold
                // the order.
                eis_salesorder order = LocalOrders?.ToList().FirstOrDefault(x => x.LocalId == localId) ?? db.LocalSalesOrders.Find(localId);
                // If the change function returns false, nothing is saved.
                if (order == null || !zmena(order))
                {
                    return;
                }
                db.LocalSalesOrders.Update(order);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Stav odeslané objednávky hlášený HUBem (HUB__FOR_CLIENT__OrderState); OS_Order_NR je číslo,
        /// které objednávka dostala a pod kterým ji server vrátí (eis_salesorder.ExtId == VoucherNr).
        /// </summary>
        public void updateOrder(string sOrderID, OrderState state, string OS_Order_NR)
        {
            ZmenOdeslanouObjednavku(sOrderID, order =>
            {
                // A state not listed here leaves Status unchanged, but a given OS_Order_NR is
                // still stored and saved.
                switch (state)
                {
                    case OrderState.HUB: order.Status = SalesOrderStatus.TRANSPORT_HUB_OK; break;
                    case OrderState.SERVER_RAW: order.Status = SalesOrderStatus.TRANSPORT_SERVER_RAW_OK; break;
                    case OrderState.SERVER_RECEIVED: order.Status = SalesOrderStatus.TRANSPORT_SERVER_RECEIVED_OK; break;
                    case OrderState.SERVER_IMPORT: order.Status = SalesOrderStatus.TRANSPORT_SERVER_IMPORT_OK; break;
                    case OrderState.SERVER_ACHIV: order.Status = SalesOrderStatus.Done; break;
                    case OrderState.ERROR: order.Status = SalesOrderStatus.AwaitingErrorResolving; break;
                }
                // An empty number keeps the current VoucherNr, which stays a GUID until the server
                // assigns one.
                if (!string.IsNullOrEmpty(OS_Order_NR))
                {
                    order.VoucherNr = OS_Order_NR;
                }
                return true;
            });
        }

        /// <summary>
        /// HUB potvrdil přijetí odeslané objednávky (HUB_2_CLI_SendOrderBinaryOk): objednávka ve stavu Send
        /// přejde na TRANSPORT_HUB_OK, takže ji časovač odesílání už znovu neposílá.
        /// </summary>
        public void SetOrderOnHubState(string sOrderID)
        {
            ZmenOdeslanouObjednavku(sOrderID, order =>
            {
                // Only an order still in Send moves on. A confirmation that arrives after a later
                // state does not set the order back.
                if (order.Status != SalesOrderStatus.Send)
                {
                    return false;
                }
                order.Status = SalesOrderStatus.TRANSPORT_HUB_OK;
                return true;
            });
        }

        #endregion

        #region DOVYKRYTI

        /// <summary>
        /// HUB potvrdil žádost o dovykrytí řádku (lineID = EXTID_PolozkaObjednavkyPrijateID): řádek se
        /// zobrazí jako dovykrývaný a vyřešení (SolvedAs.Dovykryt) se uloží do LocalOrderLinesSolved.
        /// </summary>
        public void SetOrderDovykryt_OK(string lineID)
        {
            // An unknown or already confirmed line is ignored, so a repeated confirmation changes
            // nothing.
            if (!Dovykryt_Cekajici.TryRemove(lineID, out eis_salesorderline line))
            {
                return;
            }
            line.WorkingDovykryt = false;
            line.isDovykryvat = true;
            line.StavDodani = OrderLineDeliveryState.Nevykryto;
            line.StavPolozkyObjednavky = StavPolozkyObjednavky.OcekavaZpracovani;

            using ApplicationDBContext db = new ApplicationDBContext();
            eis_salesorderline solved = db.LocalOrderLinesSolved.Find(line.ID_eis_salesorderline);
            // The solved record is keyed by ID_eis_salesorderline and created on first use.
            if (solved == null)
            {
                solved = new eis_salesorderline { ID_eis_salesorderline = line.ID_eis_salesorderline };
                db.LocalOrderLinesSolved.Add(solved);
            }
            solved.SolvedAt = DateTime.Now;
            solved.SolvedAs = SolvedAs.Dovykryt;
            db.SaveChanges();
        }

        #endregion

        #region STAHOVANI

        const int ciDownloadTick_ms = 3000;
        readonly object _lockFor_TimerForDownload = new object();
        System.Threading.Timer _TimerForDownload;

        /// <summary>
        /// Spustí (jen jednou) opakovaný časovač, který žádá HUB o soubory z fronty stahovače
        /// (APP_DOWNLOADER.RequestTick). bTickNow: požádat hned; jinak až po intervalu, aby se
        /// žádosti přidané během načítání dat (AddRequest) sešly do jedné dávky.
        /// </summary>
        public void StartTimerForDownload(bool bTickNow)
        {
            lock (_lockFor_TimerForDownload)
            {
                // The timer is created only once. Later calls never create a second one.
                if (_TimerForDownload == null)
                {
                    // The first tick comes at once or after 3000 ms, then every 3000 ms.
                    _TimerForDownload = new System.Threading.Timer(_ => EvraDor.HUB.HUB.APP_DOWNLOADER.RequestTick(), null, bTickNow ? 0 : ciDownloadTick_ms, ciDownloadTick_ms);
                }
                else if (bTickNow)
                {
                    // Restarts the schedule: one tick now, the next 3000 ms later. A call with
                    // bTickNow false on an existing timer changes nothing.
                    _TimerForDownload.Change(0, ciDownloadTick_ms);
                }
            }
        }

        #endregion
    }
}
