/*
 * Represents a locally stored sales order that binds to the UI. Each setter returns early when the
 * value is unchanged and otherwise raises change notifications, including for the computed
 * properties that depend on it. Properties marked NotMapped are left out of the database mapping.
 * The order's lines are stored as JSON in NoteInt and mirrored in the LocalLines dictionary. While
 * the order is selected, the live quantities in VM_APP.AllProducts are authoritative, and
 * SaveTempOrder copies them back and writes the entity through ApplicationDBContext. Static
 * helpers resolve one of nine fixed order slots on VM_APP from a WorkOrder and clear the upload
 * flag when an upload confirmation arrives.
 */
using EvraDor.Data;
using EvraDor.DI;
using EvraDor.E;
using EvraDor.Models;
using EvraDor.Models.HelperClasses;
using PRITENIX;
using Newtonsoft.Json;
using Sentry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace EvraDor.Synchronizator.Models
{
    public partial class eis_salesorder : VM_base
    {
        private OrderSource source;

        private bool nevykryvat;

        private OrderDeliveryState stavDodani;

        private ICommand command_Edit;
        private ICommand command_Delete;
        private ICommand command_Send;
        private ICommand command_SetOrderSelected;
        private ICommand command_eis_salesorder__GetPDF;
        private ICommand command_Repeat;

        /// <summary>
        /// Each of the nine WorkOrder values maps to a fixed slot on VM_APP. Any other value throws
        /// NotImplementedException.
        /// </summary>
        public static eis_salesorder GetOrderByType(MelriRex.HUB.WorkOrder workOrder)
        {
            switch (workOrder)
            {
                case MelriRex.HUB.WorkOrder.Order_A: return DI.DI.VM_APP.Order01;
                case MelriRex.HUB.WorkOrder.Order_B: return DI.DI.VM_APP.Order02;
                case MelriRex.HUB.WorkOrder.Order_C: return DI.DI.VM_APP.Order03;
                case MelriRex.HUB.WorkOrder.Order_D: return DI.DI.VM_APP.Order04;
                case MelriRex.HUB.WorkOrder.Order_E: return DI.DI.VM_APP.Order05;
                case MelriRex.HUB.WorkOrder.Order_T1_1_F: return DI.DI.VM_APP.OrderT1_01;
                case MelriRex.HUB.WorkOrder.Order_T1_2_G: return DI.DI.VM_APP.OrderT1_02;
                case MelriRex.HUB.WorkOrder.Order_T2_1_H: return DI.DI.VM_APP.OrderT2_01;
                case MelriRex.HUB.WorkOrder.Order_T2_2_I: return DI.DI.VM_APP.OrderT2_02;
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// The payload is JSON naming an order type and a data GUID. UploadOrder is cleared only
        /// when that GUID equals the order's GUID_ConfirmUpload, so a confirmation carrying a
        /// different GUID leaves the flag set.
        /// </summary>
        public static void SharedOrder_Ok(string _dataid)
        {
            var shared = JsonConvert.DeserializeObject<MelriRex.HUB.Transport_SHARED_ORDER_DATAID>(_dataid);
            var order = GetOrderByType(shared.OrderType);
            if (order.GUID_ConfirmUpload == shared.DataGuid)
            {
                order.UploadOrder = false;
            }
        }

        /// <summary>
        /// Like every property here, the setter returns early on an equal value, so bindings are
        /// notified only on a real change.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public OrderSource Source
        {
            get => source;
            set
            {
                if (source == value) return;
                source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool Nevykryvat
        {
            get => nevykryvat;
            set
            {
                if (nevykryvat == value) return;
                nevykryvat = value;
                OnPropertyChanged(nameof(Nevykryvat));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public OrderDeliveryState StavDodani
        {
            get => stavDodani;
            set
            {
                if (stavDodani == value) return;
                stavDodani = value;
                OnPropertyChanged(nameof(StavDodani));
            }
        }


        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        private ListCollectionView _lines;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ListCollectionView Lines
        {
            get => _lines;
            set
            {
                if (object.Equals(_lines, value)) return;
                _lines = value;
                OnPropertyChanged(nameof(Lines));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICommand Edit
        {
            get => command_Edit;
            set
            {
                if (object.Equals(command_Edit, value)) return;
                command_Edit = value;
                OnPropertyChanged(nameof(Edit));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICommand Delete
        {
            get => command_Delete;
            set
            {
                if (object.Equals(command_Delete, value)) return;
                command_Delete = value;
                OnPropertyChanged(nameof(Delete));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICommand Send
        {
            get => command_Send;
            set
            {
                if (object.Equals(command_Send, value)) return;
                command_Send = value;
                OnPropertyChanged(nameof(Send));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICommand COMMAND_SetOrderSelected
        {
            get => command_SetOrderSelected;

            set
            {
                // When the current command is null, the value counts as equal only if it is also
                // null. Otherwise ICommand.Equals decides.
                if (command_SetOrderSelected?.Equals(value) ?? value is null) return;
                command_SetOrderSelected = value;
                OnPropertyChanged(nameof(COMMAND_SetOrderSelected));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICommand COMMAND_eis_salesorder__GetPDF
        {
            get => command_eis_salesorder__GetPDF;
            set
            {
                if (command_eis_salesorder__GetPDF?.Equals(value) ?? value is null)
                    return;
                command_eis_salesorder__GetPDF = value;
                OnPropertyChanged(nameof(COMMAND_eis_salesorder__GetPDF));
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICommand Command_Repeat
        {
            get => command_Repeat;
            set
            {
                if (command_Repeat?.Equals(value) ?? value is null) return;
                command_Repeat = value;
                OnPropertyChanged(nameof(Command_Repeat));
            }
        }

        /// <summary>
        /// Reads the term and line data back from the NoteInt JSON. The term, and the due date for
        /// TERMIN1 and TERMIN2, change only when TransportOrder is present, and STANDART leaves the
        /// due date as it was. LocalLines takes whatever dictionary was stored, so it can become
        /// null, which ItemsCount then counts as 0.
        /// </summary>
        public void LoadDataFromJSON()
        {
            var local = JsonConvert.DeserializeObject<LocalOrderNoteInt>(NoteInt);
            if (!Equals(local.TransportOrder, null))
            {
                switch (local.TransportOrder.Termin)
                {
                    case LandaTor_Dalteto.G.Order_Termin.STANDART: PREDZASOBENI_Typ = Sortiment_Terminy.STANDART; break;
                    case LandaTor_Dalteto.G.Order_Termin.TERMIN1:
                        PREDZASOBENI_Typ = Sortiment_Terminy.TERMIN1;
                        PREDZASOBENI_Splatnost = local.TransportOrder.TERMIN_Splatnost;
                        break;
                    case LandaTor_Dalteto.G.Order_Termin.TERMIN2:
                        PREDZASOBENI_Typ = Sortiment_Terminy.TERMIN2;
                        PREDZASOBENI_Splatnost = local.TransportOrder.TERMIN_Splatnost;
                        break;
                }
            }
            LocalLines = local.LocalOrder;
        }

        /// <summary>
        /// Saves before clearing isSelected, because SaveTempOrder does nothing for an order that
        /// is not selected.
        /// </summary>
        public void SaveTempOrderAndDeselect()
        {
            if (isSelected)
            {
                SaveTempOrder();
                isSelected = false;
            }
        }

        /// <summary>
        /// Copies the editing state from VM_APP back into this order, then persists the whole
        /// entity in a short-lived context. GetOrderNoteJSON returns the note JSON and, through the
        /// out parameter, the product quantities, which become LocalLines.
        /// </summary>
        public void SaveTempOrder()
        {
            if (isSelected)
            {
                Delivery = DI.DI.VM_APP.OrderDelivery;
                Payment = DI.DI.VM_APP.OrderPayment;
                Note = DI.DI.VM_APP.OrderNote;
                NoteInt = DI.DI.VM_APP.GetOrderNoteJSON(out Dictionary<string, int> res);
                LocalLines = res;

                // With no address selected this stores null, which SetOrder later resolves to the
                // first delivery address.
                ExtId_DeliveryAddress = DI.DI.VM_APP.OrderDeliveryAdressSelected?.adrExtIdCust;
                using (ApplicationDBContext _context = new ApplicationDBContext())
                {
                    _context.LocalSalesOrders.Update(this);
                    _context.SaveChanges();
                }
            }
        }
        /// <summary>
        /// Starts empty, so an order that has never been loaded counts 0 items rather than failing.
        /// </summary>
        Dictionary<string, int> localLines = new Dictionary<string, int>();

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Dictionary<string, int> LocalLines
        {
            get => localLines;
            set
            {
                if (object.Equals(localLines, value)) return;
                localLines = value;
                // ItemsCount is notified as well, because an unselected order counts its items
                // from this dictionary.
                OnPropertyChanged(nameof(ItemsCount));
                OnPropertyChanged(nameof(LocalLines));
            }
        }

        /// <summary>
        /// Defaults to true, while UploadOrder defaults to false.
        /// </summary>
        private bool downlaodOrder = true;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool DownloadOrder
        {
            get => downlaodOrder;
            set
            {
                if (downlaodOrder == value)
                    return;
                downlaodOrder = value;
                OnPropertyChanged(nameof(DownloadOrder));
            }
        }

        private bool uploadOrder;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool UploadOrder
        {
            get => uploadOrder;
            set
            {
                if (uploadOrder == value)
                    return;
                uploadOrder = value;
                OnPropertyChanged(nameof(UploadOrder));
            }
        }
        /// <summary>
        /// Compared by SharedOrder_Ok against the GUID in an incoming confirmation.
        /// </summary>
        private Guid guid_ConfirmUpload;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Guid GUID_ConfirmUpload
        {
            get => guid_ConfirmUpload;
            set
            {
                if (Equals(guid_ConfirmUpload, value))
                    return;
                guid_ConfirmUpload = value;
                OnPropertyChanged(nameof(GUID_ConfirmUpload));
            }
        }

        private bool _isSelected = false;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool isSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                // ItemsCount is notified because selection switches its source between AllProducts
                // and LocalLines.
                OnPropertyChanged(nameof(ItemsCount));
                OnPropertyChanged(nameof(isSelected));
            }
        }

        private DateTime _lastSendTry;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime lastSendTry
        {
            get => _lastSendTry;
            set
            {
                if (DateTime.Equals(_lastSendTry, value))
                    return;
                _lastSendTry = value;
                OnPropertyChanged(nameof(lastSendTry));
            }
        }

        private long localId;
        /// <summary>
        /// Primary key of the local table, separate from GlobalId.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public long LocalId
        {
            get => localId;
            set
            {
                if (localId == value) return;
                localId = value;
                OnPropertyChanged(nameof(LocalId));
            }
        }

        /// <summary>
        /// Joins Street and City with a comma; City and Street notify this property when they
        /// change.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string InlineAddress => getAddress();
        private string getAddress()
        {
            return Street + ", " + City;
        }

        /// <summary>
        /// Name, Street and City on separate lines; all three setters notify this property.
        /// </summary>
        public string TooltipAddress => getTooltipAddress();
        private string getTooltipAddress()
        {
            return Name + "\n" + Street + "\n" + City;
        }
        /// <summary>
        /// Lets callers refresh ItemsCount after product quantities change. While the order is
        /// selected, the count comes from AllProducts, which raises no notification on this order.
        /// </summary>
        public void ChangedLinesCount()
        {
            OnPropertyChanged(nameof(ItemsCount));
        }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public int ItemsCount => getItemsCount();
        /// <summary>
        /// A selected order counts products with OrderQty above zero, so quantities 2, 0 and 5 give
        /// 2. An unselected order counts its LocalLines entries, and null gives 0.
        /// </summary>
        private int getItemsCount()
        {
            if (isSelected)
            {
                return DI.DI.VM_APP.AllProducts.Where(x => x.OrderQty > 0).Count();
            }
            else
            {
                if (!Equals(LocalLines, null))
                {
                    try
                    {
                        return LocalLines.Count();
                    }
                    catch { }
                    return 0;
                }
                else return 0;
            }
        }

        /// <summary>
        /// A selected order takes its items from VM_APP.GetItems, and gets an empty dictionary when
        /// AllProducts is null. An unselected order returns the LocalLines instance itself, so
        /// changes a caller makes to it also change this order. A null LocalLines gives a new empty
        /// dictionary.
        /// </summary>
        public Dictionary<string, int> getItems()
        {
            if (isSelected)
            {
                if (!Equals(DI.DI.VM_APP.AllProducts, null))
                {
                    return DI.DI.VM_APP.GetItems();
                }
            }
            else
            {
                if (!Equals(LocalLines, null))
                {
                    try
                    {
                        return LocalLines;
                    }
                    catch { }
                    return new Dictionary<string, int>();
                }
            }

            return new Dictionary<string, int>();
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool isContent => getIsContent();
        /// <summary>
        /// Parses NoteInt on every read and ignores selection, so it reflects the stored JSON
        /// rather than the live quantities. It is true only when LocalOrder has at least one entry,
        /// and null or unparsable JSON gives false.
        /// </summary>
        private bool getIsContent()
        {
            if (!Equals(NoteInt, null))
            {
                try
                {
                    var loc = JsonConvert.DeserializeObject<LocalOrderNoteInt>(NoteInt);
                    if (loc?.LocalOrder?.Count() > 0)
                        return true;
                }
                catch { }
                return false;
            }
            else return false;
        }

        private int globalId;
        /// <summary>
        /// _Command_Repeat matches order lines by comparing their ID_eis_salesorder with this
        /// value.
        /// </summary>
        public int GlobalId
        {
            get => globalId;
            set
            {
                if (globalId == value) return;
                globalId = value;
                OnPropertyChanged(nameof(GlobalId));
            }
        }

        private string noteInt;
        public string NoteInt
        {
            get => noteInt;
            set
            {
                if (Equals(noteInt, value))
                    return;
                noteInt = value;
                // isContent is derived from this JSON, so it is notified with every change.
                OnPropertyChanged(nameof(isContent));
                OnPropertyChanged(nameof(NoteInt));
            }
        }

        private string voucherNr;
        public string VoucherNr
        {
            get => voucherNr;
            set
            {
                if (Equals(voucherNr, value))
                    return;
                voucherNr = value;
                OnPropertyChanged(nameof(VoucherNr));
            }
        }

        private string note;
        public string Note
        {
            get => note;
            set
            {
                if (Equals(note, value))
                    return;
                note = value;
                OnPropertyChanged(nameof(Note));

            }
        }

        private bool isReward_NotMapped;

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool isReward
        {
            get => isReward_NotMapped;
            set
            {
                if (isReward_NotMapped == value)
                    return;
                isReward_NotMapped = value;
                OnPropertyChanged(nameof(isReward));
            }
        }

        private SalesOrderSlaveStatus slaveState;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public SalesOrderSlaveStatus SlaveState
        {
            get => slaveState;
            set
            {
                if (slaveState == value)
                    return;
                slaveState = value;
                OnPropertyChanged(nameof(SlaveState));
            }
        }
        /// <summary>
        /// Starts at SLAVE_NONE rather than the enum's default value.
        /// </summary>
        private SalesOrderStatus mesterVykrytiState = SalesOrderStatus.SLAVE_NONE;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public SalesOrderStatus MesterVykrytiState
        {
            get => mesterVykrytiState;
            set
            {
                if (mesterVykrytiState == value)
                    return;
                mesterVykrytiState = value;
                OnPropertyChanged(nameof(MesterVykrytiState));
            }
        }

        private DateTime slaveStateDate;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime SlaveStateDate
        {
            get => slaveStateDate;
            set
            {
                if (slaveStateDate.Equals(value))
                    return;
                slaveStateDate = value;
                OnPropertyChanged(nameof(SlaveStateDate));
            }
        }

        private DateTime pREDZASOBENI_Splatnost;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime PREDZASOBENI_Splatnost
        {
            get => pREDZASOBENI_Splatnost;
            set
            {
                if (pREDZASOBENI_Splatnost.Equals(value))
                    return;
                pREDZASOBENI_Splatnost = value;
                OnPropertyChanged(nameof(PREDZASOBENI_Splatnost));
            }
        }
        private Sortiment_Terminy pREDZASOBENI_Typ;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Sortiment_Terminy PREDZASOBENI_Typ
        {
            get => pREDZASOBENI_Typ;
            set
            {
                if (pREDZASOBENI_Typ == value) return;
                pREDZASOBENI_Typ = value;
                OnPropertyChanged(nameof(PREDZASOBENI_Typ));
            }
        }

        /// <summary>
        /// Starts at Vyresena rather than the enum's default value.
        /// </summary>
        private SalesOrderSlaveVykrytiStatus salesOrderSlaveVykrytiStatus = SalesOrderSlaveVykrytiStatus.Vyresena;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public SalesOrderSlaveVykrytiStatus SalesOrderSlaveVykrytiStatus
        {
            get => salesOrderSlaveVykrytiStatus;
            set
            {
                if (salesOrderSlaveVykrytiStatus == value)
                    return;
                salesOrderSlaveVykrytiStatus = value;
                OnPropertyChanged(nameof(SalesOrderSlaveVykrytiStatus));
            }
        }
        /// <summary>
        /// Starts at VykrytaNapoprve rather than the enum's default value.
        /// </summary>
        private SalesOrderMasterVykrytiStatus salesOrderMasterVykrytiStatus = SalesOrderMasterVykrytiStatus.VykrytaNapoprve;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public SalesOrderMasterVykrytiStatus SalesOrderMasterVykrytiStatus
        {
            get => salesOrderMasterVykrytiStatus;
            set
            {
                if (salesOrderMasterVykrytiStatus == value)
                    return;
                salesOrderMasterVykrytiStatus = value;
                OnPropertyChanged(nameof(SalesOrderMasterVykrytiStatus));
            }
        }

        private System.DateTime masteStateDate;
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public System.DateTime MasteStateDate
        {
            get => masteStateDate;
            set
            {
                if (masteStateDate.Equals(value))
                    return;
                masteStateDate = value;
                OnPropertyChanged(nameof(MasteStateDate));
            }
        }

        private string extId;
        public string ExtId
        {
            get => extId;
            set
            {
                if (Equals(extId, value))
                    return;
                extId = value;
                OnPropertyChanged(nameof(ExtId));
            }
        }

        private System.DateTime dateToOrder;
        public System.DateTime DateToOrder
        {
            get => dateToOrder;
            set
            {
                if (dateToOrder.Equals(value))
                    return;
                dateToOrder = value;
                OnPropertyChanged(nameof(DateToOrder));
            }
        }

        private SalesOrderStatus _status;
        public SalesOrderStatus Status
        {
            get => _status;
            set
            {
                if (_status == value)
                    return;
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        private MelriRex.HUB.SalesOrderPayment _payment;
        /// <summary>
        /// SetOrder resets values outside Invoice, Hotove1, Hotove2 and Privat to Invoice.
        /// </summary>
        public MelriRex.HUB.SalesOrderPayment Payment
        {
            get => _payment;
            set
            {
                if (_payment == value)
                    return;
                _payment = value;
                OnPropertyChanged(nameof(Payment));
            }
        }

        private MelriRex.HUB.SalesOrderDelivery _delivery;
        /// <summary>
        /// SetOrder resets values outside the three known delivery kinds to Spedice.
        /// </summary>
        public MelriRex.HUB.SalesOrderDelivery Delivery
        {
            get => _delivery;
            set
            {
                if (_delivery == value)
                    return;
                _delivery = value;
                OnPropertyChanged(nameof(Delivery));
            }
        }

        private Warehouse _warehouse;
        public Warehouse Warehouse
        {
            get => _warehouse;
            set
            {
                // Compares with ==, which for a class means reference equality unless Warehouse
                // overloads the operator.
                if (_warehouse == value)
                    return;
                _warehouse = value;
                OnPropertyChanged(nameof(Warehouse));
            }
        }

        private int iD_DeliveryAddress;
        public int ID_DeliveryAddress
        {
            get => iD_DeliveryAddress;
            set
            {
                if (iD_DeliveryAddress == value)
                    return;
                iD_DeliveryAddress = value;
                OnPropertyChanged(nameof(ID_DeliveryAddress));
            }
        }

        private string extId_Payment;
        public string ExtId_Payment
        {
            get => extId_Payment;
            set
            {
                if (Equals(extId_Payment, value))
                    return;
                extId_Payment = value;
                OnPropertyChanged(nameof(ExtId_Payment));
            }
        }

        private string extId_Delivery;
        public string ExtId_Delivery
        {
            get => extId_Delivery;
            set
            {
                if (Equals(extId_Delivery, value))
                    return;
                extId_Delivery = value;
                OnPropertyChanged(nameof(ExtId_Delivery));
            }
        }
        private string extId_DeliveryAdress;
        /// <summary>
        /// SetOrder matches this against adrExtIdCust in VM_APP.DodaciAdresy, and SaveTempOrder
        /// writes the selected address's id back here.
        /// </summary>
        public string ExtId_DeliveryAddress
        {
            get => extId_DeliveryAdress;
            set
            {
                if (Equals(extId_DeliveryAdress, value))
                    return;
                extId_DeliveryAdress = value;
                OnPropertyChanged(nameof(ExtId_DeliveryAddress));
            }
        }

        private string extId_Warehouse;
        public string ExtId_Warehouse
        {
            get => extId_Warehouse;
            set
            {
                if (Equals(extId_Warehouse, value)) return;
                extId_Warehouse = value;
                OnPropertyChanged(nameof(ExtId_Warehouse));
            }
        }

        private DateTime dateCreated;
        public DateTime DateCreated
        {
            get => dateCreated;
            set
            {
                if (System.DateTime.Equals(dateCreated, value)) return;
                dateCreated = value;
                OnPropertyChanged(nameof(DateCreated));
            }
        }

        private DateTime dateTime_Edited;
        public DateTime DateTime_Edited
        {
            get => dateTime_Edited;
            set
            {
                if (System.DateTime.Equals(dateTime_Edited, value)) return;
                dateTime_Edited = value;
                OnPropertyChanged(nameof(DateTime_Edited));
            }
        }

        private string name;
        public string Name
        {
            get => name;
            set
            {
                if (Equals(name, value)) return;
                name = value;
                // TooltipAddress includes the name, so it is notified too. InlineAddress is not,
                // because it does not use the name.
                OnPropertyChanged(nameof(TooltipAddress));
                OnPropertyChanged(nameof(Name));
            }
        }

        private string ico;
        public string Ico
        {
            get => ico;
            set
            {
                if (Equals(ico, value)) return;
                ico = value;
                OnPropertyChanged(nameof(Ico));
            }
        }

        private string dic;
        public string Dic
        {
            get => dic;
            set
            {
                if (Equals(dic, value)) return;
                dic = value;
                OnPropertyChanged(nameof(Dic));
            }
        }

        private string city;
        public string City
        {
            get => city;
            set
            {
                if (Equals(city, value)) return;
                city = value;
                // City feeds both address strings, so both are notified before City itself.
                OnPropertyChanged(nameof(InlineAddress));
                OnPropertyChanged(nameof(TooltipAddress));
                OnPropertyChanged(nameof(City));
            }
        }

        private string street;
        public string Street
        {
            get => street;
            set
            {
                if (Equals(street, value)) return;
                street = value;
                // Street feeds both address strings, so both are notified before Street itself.
                OnPropertyChanged(nameof(InlineAddress));
                OnPropertyChanged(nameof(TooltipAddress));
                OnPropertyChanged(nameof(Street));
            }
        }

        private string zipcode;
        public string Zipcode
        {
            get => zipcode;
            set
            {
                if (Equals(zipcode, value)) return;
                zipcode = value;
                OnPropertyChanged(nameof(Zipcode));
            }
        }

        private decimal totalAmountVat;
        public decimal TotalAmountVat
        {
            get => totalAmountVat;
            set
            {
                // Decimal.Equals compares numeric value, so 1.0 and 1.00 count as equal and raise
                // no notification.
                if (Decimal.Equals(totalAmountVat, value)) return;
                totalAmountVat = value;
                OnPropertyChanged(nameof(TotalAmountVat));
            }
        }

        private decimal totalAmount;
        public decimal TotalAmount
        {
            get => totalAmount;
            set
            {
                if (Decimal.Equals(totalAmount, value)) return;
                totalAmount = value;
                OnPropertyChanged(nameof(TotalAmount));
            }
        }
    }
}
