/*
 * Holds the actions of a sales order that act on the shared application state in DI.DI.VM_APP. The
 * constructor binds three UI commands: repeat the order, open its PDF, and select it. Repeating
 * adds this order's line quantities onto the current product quantities. Selecting first saves and
 * deselects the previously selected order, switches the delivery term if needed, and then calls
 * SetOrder. SetOrder pushes this order's payment, delivery, note, address and line quantities into
 * VM_APP, so VM_APP always shows the one selected order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvraDor.Models;
using EvraDor.Models.HelperClasses;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Threading;
using PRITENIX;
using EvraDor.E;
using Sentry;

namespace EvraDor.Synchronizator.Models
{
    public partial class eis_salesorder
    {
        public eis_salesorder()
        {
            // Each command lambda only awaits its handler. COMMAND_SetOrderSelected passes on its
            // command parameter, which _SetActive casts to a WorkOrder.
            COMMAND_eis_salesorder__GetPDF = new RelayCommand(async () => await _COMMAND_eis_salesorder__GetPDF());
            Command_Repeat = new RelayCommand(async () => await _Command_Repeat());
            COMMAND_SetOrderSelected = new RelayParameterizedCommand(async (parameter) => await _SetActive(parameter));
        }

        public async Task _Command_Repeat()
        {
            // Maps each trimmed product code to its summed quantity; lines "A1 " with 3 and "A1"
            // with 2 give res["A1"] = 5.
            Dictionary<string, int> res = new Dictionary<string, int>();

            // The view's filter is cleared so the loop sees every line, not only the visible ones,
            // and the saved predicate is put back afterwards.
            var pred = DI.DI.VM_ORS.Lines.Filter;
            DI.DI.VM_ORS.Lines.Filter = null;
            foreach (eis_salesorderline k in DI.DI.VM_ORS.Lines)
            {
                if ((k.ID_eis_salesorder == this.GlobalId) && (!Equals(k.Kod, null)))
                {
                    string tkey = k.Kod.Trim();
                    if (tkey.Length <= 0)
                        continue;
                    if (!res.ContainsKey(tkey))
                        res.Add(tkey, 0);
                    res[tkey] += k.Quantity;
                }
            }
            DI.DI.VM_ORS.Lines.Filter = pred;
            bool isupdate = false;
            // Products with isSaleOut set are skipped. A match adds the summed quantity on top of
            // the product's current OrderQty, it does not replace it.
            foreach (var k in DI.DI.VM_APP.AllProducts)
            {
                if (!k.isSaleOut)
                    if (res.ContainsKey(k.VoucherNr))
                    {
                        k.ChangeOrderQtyByUser(k.OrderQty + res[k.VoucherNr]);
                        isupdate = true;
                    }
            }
            // The order totals are recalculated only when at least one product changed.
            if (isupdate)
                DI.DI.VM_APP.ReCalcOrder();
            DI.DI.VM_APP_ORDER_SINGLETON.setFilter();
            Thread.Sleep(1);
        }
        public async Task _COMMAND_eis_salesorder__GetPDF()
        {
            byte[] arr = ExecuteFile.GetPDF(this);

            int errcounter = 0;
            bool bDone = false;
            // The first attempt uses "objednavka", then "objednavka1" up to "objednavka9". After
            // the tenth failure the loop gives up and only the last exception goes to Sentry.
            while (!bDone)
            {
                try
                {
                    string filename = "objednavka";
                    if (errcounter > 0)
                        filename += errcounter;
                    ExecuteFile.TryOpenFile(filename, "pdf", arr);
                    bDone = true;
                }
                catch (Exception err)
                {
                    errcounter++;
                    if (errcounter >= 10)
                    {
                        bDone = true;
                        SentrySdk.CaptureException(err);
                    }
                }
            }
        }
        public async Task _SetActive(object parameter)
        {
            // Does nothing for an order that is already selected. The parameter must be a boxed
            // WorkOrder or the cast throws.
            if (!isSelected)
            {
                MelriRex.HUB.WorkOrder wo = (MelriRex.HUB.WorkOrder)parameter;
                // T1 orders map to TERMIN1, T2 orders to TERMIN2, and every other work order to
                // STANDART.
                Sortiment_Terminy st = Sortiment_Terminy.STANDART;
                switch (wo)
                {
                    case MelriRex.HUB.WorkOrder.Order_T1_1_F:
                    case MelriRex.HUB.WorkOrder.Order_T1_2_G:
                        st = Sortiment_Terminy.TERMIN1;
                        break;
                    case MelriRex.HUB.WorkOrder.Order_T2_1_H:
                    case MelriRex.HUB.WorkOrder.Order_T2_2_I:
                        st = Sortiment_Terminy.TERMIN2;
                        break;
                }
                if (DI.DI.VM_APP.TERMIN_SELECTED != st)
                {
                    DI.DI.VM_APP.TERMIN_SELECTED = st;
                    DI.DI.VM_APP.RecalcPredzasobeni();
                    DI.DI.VM_APP_Sortiment_SINGLETON.SORTIMENT_SetFilter();
                }

                // The previous order must be saved before this one loads. SaveTempOrder reads
                // VM_APP's current values, which still belong to the old order until SetOrder
                // overwrites them.
                if (!Equals(DI.DI.VM_APP.selected_Order, null))
                {
                    DI.DI.VM_APP.selected_Order.SaveTempOrderAndDeselect();
                }
                isSelected = true;

                DI.DI.VM_APP.selected_Order = this;
                DI.DI.VM_APP.selected_OrderTYpe = wo;

                RE_SetOrder();
            }
            Thread.Sleep(1);
        }
        /// <summary>
        /// Acts only on the selected order, because it writes into the shared VM_APP state.
        /// </summary>
        public void RE_SetOrder()
        {
            if (isSelected)
            {
                SetOrder();
                DI.DI.VM_APP.ReCalcOrder();
                DI.DI.VM_APP_ORDER_SINGLETON.setFilter();
            }
        }
        private void SetOrder()
        {
            // A null NoteInt, or one shorter than two characters, is replaced by a serialized
            // empty LocalOrderNoteInt.
            if (Equals(NoteInt, null))
                NoteInt = JsonConvert.SerializeObject(new LocalOrderNoteInt());
            if (NoteInt.Length < 2)
                NoteInt = JsonConvert.SerializeObject(new LocalOrderNoteInt());

            // Any payment outside the four listed values falls back to Invoice, and any delivery
            // outside the three listed values falls back to Spedice.
            switch (this.Payment)
            {
                case MelriRex.HUB.SalesOrderPayment.Invoice: break;
                case MelriRex.HUB.SalesOrderPayment.Hotove1: break;
                case MelriRex.HUB.SalesOrderPayment.Hotove2: break;
                case MelriRex.HUB.SalesOrderPayment.Privat: break;
                default:
                    this.Payment = MelriRex.HUB.SalesOrderPayment.Invoice;
                    break;
            }
            switch (this.Delivery)
            {
                case MelriRex.HUB.SalesOrderDelivery.Spedice: break;
                case MelriRex.HUB.SalesOrderDelivery.NakladakoveOtevrene: break;
                case MelriRex.HUB.SalesOrderDelivery.NakladakoveKrytePlachtou: break;
                default:
                    this.Delivery = MelriRex.HUB.SalesOrderDelivery.Spedice;
                    break;
            }

            DI.DI.VM_APP.OrderPayment = this.Payment;
            DI.DI.VM_APP.OrderDelivery = this.Delivery;

            DI.DI.VM_APP.OrderNote = this.Note;

            // A null address id picks the first delivery address. An id with no match makes First
            // throw, and the catch also picks the first. Either way DodaciAdresy needs at least
            // one entry.
            if (Equals(this.ExtId_DeliveryAddress, null))
            {
                DI.DI.VM_APP.OrderDeliveryAdressSelected = DI.DI.VM_APP.DodaciAdresy[0];
            }
            else
            {
                try
                {
                    DI.DI.VM_APP.OrderDeliveryAdressSelected = DI.DI.VM_APP.DodaciAdresy.First(x => x.adrExtIdCust == this.ExtId_DeliveryAddress);
                }
                catch
                {
                    DI.DI.VM_APP.OrderDeliveryAdressSelected = DI.DI.VM_APP.DodaciAdresy[0];
                }
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Every product is set, and products missing from LocalLines get 0, so quantities from
            // the previously selected order don't carry over.
            foreach (var k in DI.DI.VM_APP.AllProducts)
            {
                if (LocalLines.ContainsKey(k.ExtId))
                {
                    k.ChangeOrderQty(LocalLines[k.ExtId]);
                }
                else k.ChangeOrderQty(0);
            }
            sw.Stop();
        }
    }
}
