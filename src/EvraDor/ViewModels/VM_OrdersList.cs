/*
 * Holds a view of sales orders with a selected order, a separate view of order lines with a
 * selected line, and a command that lazily builds an order-type picking dialog view model. Setting
 * a different Order_Selected calls Fire_CommandsAndFlags, which re-announces the command property
 * before the selection's own notification. DVM_OrdersList fills both views with fixed sample data
 * and selects the first element of each.
 */
using EvraDor.DI;
using EvraDor.E;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels.DLG;
using PRITENIX;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace EvraDor.ViewModels
{
    public class DVM_OrdersList : VM_OrdersList
    {
        /// <summary>
        /// Returns a new, separately filled instance on every read.
        /// </summary>
        public static DVM_OrdersList Instance { get { return new DVM_OrdersList(); } }
        public DVM_OrdersList()
        {
            
            // Creation dates are relative to DateTime.Today. This order was created 20 days ago.
            eis_salesorder m1 = new eis_salesorder()
            {
                Name = "Jmeno na koho fakturovano",
                TotalAmount = 1123654.65m,
                TotalAmountVat = 1323654.65m,
                Dic = "CZ28264991",
                Status = E.SalesOrderStatus.Send,
                Ico = "28261449",
                DateCreated = DateTime.Today.AddDays(-20),
                LocalId = 600,
                Street = "ulice", VoucherNr = "OSA0X19001", Zipcode = "98754", City = "Parbubice", 
                StavDodani = OrderDeliveryState.Objednano
            };
            // The samples cover several SalesOrderStatus and OrderDeliveryState values. Three of
            // them share LocalId 300 and the same VoucherNr, so code that keys orders by either
            // field would meet duplicates in this data.
            ObservableCollection<eis_salesorder> lines = new ObservableCollection<eis_salesorder>() {
                m1 , // objednano, upraceno
                new eis_salesorder() {
                    Name = "Jmeno na koho fakturovano",
                    Dic = "CZ28264991",
                    Ico = "28261449",
                    Status = E.SalesOrderStatus.Saved,
                    TotalAmount = 1123654.65m ,
                    TotalAmountVat = 1323654.65m,
                    DateCreated = DateTime.Today.AddDays(-120),
                    LocalId = 500,
                    Street = "ulice", VoucherNr = "OSA0X19020", Zipcode = "98754", City = "Parbubice",
                    StavDodani = OrderDeliveryState.Nevykryto
                },//prijato do SaveUO, ceka na zpracovani
                new eis_salesorder() {
                    Name = "komu a komucemus",
                    Status = E.SalesOrderStatus.MoneyS5_Invoiced,
                    TotalAmount = 54.65m ,
                    TotalAmountVat = 654.65m,
                    Dic = "CZ28264991",
                    Ico = "28261449",
                    DateCreated = DateTime.Today.AddDays(-20),
                    LocalId = 300,
                    Street = "ulice", VoucherNr = "OSA0X19951", Zipcode = "98754", City = "Parbubice",
                    StavDodani = OrderDeliveryState.Nevykryto_OK
                },
                new eis_salesorder() {
                    Name = "komu a komucemus",
                    Status = E.SalesOrderStatus.Done,
                    TotalAmount = 11654.65m ,
                    TotalAmountVat = 13254.65m,
                    Dic = "CZ28264991",
                    Ico = "28261449",
                    DateCreated = DateTime.Today.AddDays(-15),
                    LocalId = 300,
                    Street = "ulice", VoucherNr = "OSA0X19951", Zipcode = "98754", City = "Parbubice",
                    StavDodani = OrderDeliveryState.Vykryto
                },
                new eis_salesorder() {
                    Name = "komu a komucemus",
                    Status = E.SalesOrderStatus.MoneyS5_OnTheWay,
                    TotalAmount = 10123654.65m ,
                    TotalAmountVat = 10323654.65m,
                    Dic = "CZ28264991",
                    Ico = "28261449",
                    DateCreated = DateTime.Today.AddDays(-60),
                    LocalId = 300,
                    Street = "ulice", VoucherNr = "OSA0X19951", Zipcode = "98754", City = "Parbubice",
                    StavDodani = OrderDeliveryState.Objednano
                },
            };
            // The view wraps the ObservableCollection itself, so changes to lines would appear
            // through it.
            this.Orders = new ListCollectionView(lines );
            // Assigning through the setter means Fire_CommandsAndFlags also runs during
            // construction.
            this.Order_Selected = m1;

            // All five sample lines hold identical values but are distinct objects. Only l1 is
            // selected, and it is the first element.
            eis_salesorderline l1 = new eis_salesorderline()
            {
                Quantity = 60,
                UnitPrice = 50,
                TotalPriceVat = 60
            };
            ObservableCollection<eis_salesorderline> lines2 = new ObservableCollection<eis_salesorderline>() {
                l1 ,
                new eis_salesorderline() {
                    Quantity = 60,
                    UnitPrice = 50,
                    TotalPriceVat = 60
                },
                new eis_salesorderline() {
                    Quantity = 60,
                    UnitPrice = 50,
                    TotalPriceVat = 60
                },
                new eis_salesorderline() {
                    Quantity = 60,
                    UnitPrice = 50,
                    TotalPriceVat = 60
                },
                new eis_salesorderline() {
                     Quantity = 60,
                    UnitPrice = 50,
                    TotalPriceVat = 60
                },
            };
            this.Lines = new ListCollectionView(lines2);
            this.Line_Selected = l1;
        }


    }
    /// <summary>
    /// Viewmodel pro objednavky - progerties - další jsou v rozšíení
    /// </summary>
    public partial class VM_OrdersList : VM_base
    {
        #region Properties
        #region Orders
        public ListCollectionView Orders
        {
            get { return _Orders; }
            set
            {
                if (object.Equals(_Orders, value)) return;

                _Orders = value;
                OnPropertyChanged(nameof(Orders));
            }
        }
        private ListCollectionView _Orders;
        #endregion
        #region Order_Selected
        public eis_salesorder Order_Selected
        {
            get { return _Order_Selected; }
            set
            {
                // Uses == rather than object.Equals, so unless the type overloads ==, only a
                // different object counts as a change.
                if (_Order_Selected == value) return;

                _Order_Selected = value;
                // The command notification is raised before Order_Selected's own, so listeners of
                // the selection already see the refreshed command.
                Fire_CommandsAndFlags();
                OnPropertyChanged(nameof(Order_Selected));
            }
        }
        private eis_salesorder _Order_Selected;
        #endregion

        #region Lines
        public ListCollectionView Lines
        {
            get { return _Lines; }
            set
            {
                if (object.Equals(_Lines, value)) return;

                _Lines = value;
                OnPropertyChanged(nameof(Lines));
            }
        }
        private ListCollectionView _Lines;
        #endregion
        #region Line_Selected
        public eis_salesorderline Line_Selected
        {
            get { return _Line_Selected; }
            set
            {
                // Because object.Equals is used, any Equals override on the line type decides
                // whether a new selection counts as a change.
                if (object.Equals(_Line_Selected, value)) return;

                _Line_Selected = value;
                OnPropertyChanged(nameof(Line_Selected));
            }
        }
        private eis_salesorderline _Line_Selected;
        #endregion




        #endregion    
        /// <summary>
        /// Dialog - ULOZENI ZAROUKY
        /// </summary>
        public VM_DLG_OrderTypePick VM_DLG_OrderTypePick { get; private set; }
        #region SelectDone_BackToStartCommand
        public System.Windows.Input.ICommand SelectDone_BackToStartCommand
        {
            get
            {
                // Created on first read and then cached; its can-execute check always returns
                // true.
                return _SelectDone_BackToStartCommand ?? (_SelectDone_BackToStartCommand = new RelayCommand(() => SelectDone_BackToStartCommand_Execute(), () => true));
            }
        }
        private System.Windows.Input.ICommand _SelectDone_BackToStartCommand;

        public void SelectDone_BackToStartCommand_Execute()
        {
            // Only the first execution builds the dialog view model. Later executions find it
            // non-null and do nothing, so its state persists between uses.
            if (VM_DLG_OrderTypePick == null)
            {
                VM_DLG_OrderTypePick = new VM_DLG_OrderTypePick();
                // VM_KVS and VM_DDS are both assigned before Bind_VMODELS runs, so that call sees
                // them in place.
                VM_DLG_OrderTypePick.VM_KVS = new KVS();
                VM_DLG_OrderTypePick.VM_DDS = new DDS();
                VM_DLG_OrderTypePick.Bind_VMODELS();
            }
        }
        #endregion

        /// <summary>
        /// Po změně vybrané objednávky oznámí příkazy, které na ní závisejí.
        /// </summary>
        void Fire_CommandsAndFlags()
        {
            // The getter returns the cached command, so bindings receive the same command object
            // again when this notification is raised.
            OnPropertyChanged(nameof(SelectDone_BackToStartCommand));
        }
    }

}
