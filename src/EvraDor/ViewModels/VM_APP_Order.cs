/*
 * Supplies a filterable product view, navigation commands and two visibility toggles. Each change
 * to Filter_Fulltext restarts a 250 ms DispatcherTimer. When that timer ticks it stops itself, and
 * setFilter builds one combined predicate and assigns it to Products.Filter. The constructor wires
 * the timer, starts InitOrdersWithDelay without awaiting it, and binds every ICommand property
 * through RelayCommand. The four navigation methods all run through RunCommandAsync with the same
 * GoToIsRunning flag expression and act on DI.DI.VM_APP.
 */
using System;
using System.ComponentModel;
using PRITENIX;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using EvraDor.Synchronizator;
using EvraDor.Synchronizator.Models;
using static EvraDor.Synchronizator.Classes.SE;
using EvraDor.DataModels;
using OS_LandaTor_Dalteto.G;
using System.Windows.Threading;
using System.Windows.Input;
using EvraDor.E;
namespace EvraDor.ViewModels
{
    public class VM_APP_Order : VM_APP_base, VM_ProductList
    {
        /// <summary>
        /// A single timer instance is reused for every edit; because it is stopped on each tick, it
        /// fires at most once per burst of typing.
        /// </summary>
        DispatcherTimer FulltextTimer = new DispatcherTimer();
        /// <summary>
        /// Holds the last predicate built by setFilter; it is null whenever Products was null at
        /// that moment.
        /// </summary>
        private Predicate<object> prPRODUKTY_filtr;
        #region"Properties"
        private ListCollectionView _Products;
        public ListCollectionView Products
        { get { return _Products; }
            set
            {
                if (Object.Equals(_Products, value)) return; _Products = value;
                OnPropertyChanged("Products");
            }
        }
        /// <summary>
        /// Always returns 0; nothing in this class changes it, and it raises no change
        /// notification.
        /// </summary>
        public int SearchPanelHeight
        { 
            get
            {
                return 0;
            }
        }
        private VM_eis_product _Product_Selected;
        public VM_eis_product Product_Selected
        { get { return _Product_Selected; }
            set
            {
                if (Object.Equals(_Product_Selected, value)) return; _Product_Selected = value;
                OnPropertyChanged("Product_Selected");
            }
        }

        #endregion
        /// <summary>
        /// Rebuilds the filter from scratch on each call. All fourteen predicates start as
        /// pass-all, so a bit left untouched excludes nothing. The combined predicate ANDs them
        /// left to right with short-circuiting, so the text check runs first for every item.
        /// </summary>
        internal void setFilter()
        {
            if (!Object.Equals(Products, null))
            {
                Predicate<object> fultext = item => true;
                Predicate<object> FilterBit00 = item => true;
                Predicate<object> FilterBit01 = item => true;
                Predicate<object> FilterBit02 = item => true;
                Predicate<object> FilterBit03 = item => true;
                Predicate<object> FilterBit04 = item => true;
                Predicate<object> FilterBit05 = item => true;
                Predicate<object> FilterBit06 = item => true;
                Predicate<object> FilterBit07 = item => true;
                Predicate<object> FilterBit08 = item => true;
                Predicate<object> FilterBit09 = item => true;
                Predicate<object> FilterBit10 = item => true;
                Predicate<object> FilterBit11 = item => true;
                Predicate<object> FilterBit12 = item => true;
                
                
                
                // A null search text leaves the text predicate as pass-all; the empty string set
                // by _FilterReset is not null, so the text predicate is still built in that case.
                if (!Object.Equals(Filter_Fulltext, null))
                {
                    // Each item is cast to VM_eis_product, so Products must hold only that type or
                    // filtering throws InvalidCastException. An item matches when Name, VoucherNr
                    // or getDescription passes ComplexContains with the current culture, ignoring
                    // case. Filter_Fulltext is read each time the predicate runs, not captured
                    // when the predicate is built.
                    fultext = item => (
                        ((VM_eis_product)item).Name.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase)
                                    || ((VM_eis_product)item).VoucherNr.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase)
                                    || ((VM_eis_product)item).getDescription.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase)
                            );
                }
                // Only FilterBit11 is passed to G.U.setfilterType, by ref, so only that call may
                // replace it; the other twelve bits stay pass-all.
                G.U.setfilterType(true, (int)E.FilterBits.B11_vkosiku, ref FilterBit11);
            
                    prPRODUKTY_filtr= f=> { return fultext(f) && FilterBit00(f) && FilterBit01(f) && FilterBit02(f) && FilterBit03(f) && FilterBit04(f) && FilterBit05(f) && FilterBit06(f) && FilterBit07(f) && FilterBit08(f) && FilterBit09(f) && FilterBit10(f) && FilterBit11(f) && FilterBit12(f); };
                
            }
            else
            {
                prPRODUKTY_filtr = null;
            }
            // Assigning Filter on a ListCollectionView makes it re-evaluate every item, so each
            // call costs one full pass over the products.
            if (Products != null) Products.Filter = prPRODUKTY_filtr;
        }
        #region"Commands"
        ICommand _cmdGoToSortiment;
        public ICommand GoToSortimentCommand
        { get { return _cmdGoToSortiment; }
            set
            {
                if (Object.Equals(_cmdGoToSortiment, value)) return; _cmdGoToSortiment = value;
                OnPropertyChanged("GoToSortimentCommand");
            }
        }
        ICommand _cmdGoToOrdersAndSave;
        public ICommand GoToOrdersAndSaveCommand
        { get { return _cmdGoToOrdersAndSave; }
            set
            {
                if (Object.Equals(_cmdGoToOrdersAndSave, value)) return; _cmdGoToOrdersAndSave = value;
                OnPropertyChanged("GoToOrdersAndSaveCommand");
            }
        }
        ICommand _cmdGoToConfirmOrder;
        public ICommand GoToConfirmOrderCommand
        { get { return _cmdGoToConfirmOrder; }
            set
            {
                if (Object.Equals(_cmdGoToConfirmOrder, value)) return; _cmdGoToConfirmOrder = value;
                OnPropertyChanged("GoToConfirmOrderCommand");
            }
        }
        ICommand _cmdGoToOrdersAndSend;
        public ICommand GoToOrdersAndSendCommand
        { get { return _cmdGoToOrdersAndSend; }
            set
            {
                if (Object.Equals(_cmdGoToOrdersAndSend, value)) return; _cmdGoToOrdersAndSend = value;
                OnPropertyChanged("GoToOrdersAndSendCommand");
            }
        }

        ICommand _cmdToggleNoteVissible;
        public ICommand ToggleNoteVissible
        { get { return _cmdToggleNoteVissible; }
            set
            {
                if (Object.Equals(_cmdToggleNoteVissible, value)) return; _cmdToggleNoteVissible = value;
                OnPropertyChanged("ToggleNoteVissible");
            }
        }
        /// <summary>
        /// Contains no await, so it completes synchronously; the NoteVisible setter raises the
        /// notification.
        /// </summary>
        public async Task _ToggleNoteVissible() { NoteVisible = !NoteVisible; }
        ICommand _cmdFilterReset;
        public ICommand FilterReset
        { get { return _cmdFilterReset; }
            set
            {
                if (Object.Equals(_cmdFilterReset, value)) return; _cmdFilterReset = value;
                OnPropertyChanged("FilterReset");
            }
        }
        ICommand _cmdFilterHome;
        public ICommand FilterHome
        { get { return _cmdFilterHome; }
            set
            {
                if (Object.Equals(_cmdFilterHome, value)) return; _cmdFilterHome = value;
                OnPropertyChanged("FilterHome");
            }
        }
        ICommand _cmdToggleParametersVissible;
        public ICommand ToggleParametersVissible
        { get { return _cmdToggleParametersVissible; }
            set
            {
                if (Object.Equals(_cmdToggleParametersVissible, value)) return; _cmdToggleParametersVissible = value;
                OnPropertyChanged("ToggleParametersVissible");
            }
        }
        public async Task _ToggleParametersVisible() { ParametersVisible = !ParametersVisible; }
        private async Task _FilterHome()
        {
            // The Task from _FilterReset is not awaited, but _FilterReset contains no await, so
            // its work is already done when the call returns.
            _FilterReset();
            
        }
        private async Task _FilterReset()
        {
            // Setting the text through the property also restarts FulltextTimer when the value
            // changed. As a result, setFilter runs now and again about 250 ms later from the tick.
            Filter_Fulltext = "";
            setFilter();
        }




        #endregion
        bool _NoteVisible = false;
        public bool NoteVisible
        {
            get { return _NoteVisible; }
            set
            {
                if (_NoteVisible == value) return;
                _NoteVisible = value;
                OnPropertyChanged("NoteVisible");

            }
        }


        #region"Filter"
        bool _ParametersVisible = false;
        public bool ParametersVisible
        {
            get { return _ParametersVisible; }
            set
            {
                if (_ParametersVisible == value) return;
                _ParametersVisible = value;
                OnPropertyChanged("ParametersVisible");

            }
        }
        #region"FilterBoles"

        private string _Filter_Fulltext;
        public string Filter_Fulltext
        {
            get { return _Filter_Fulltext; }
            set
            {
                // Example: typing two characters 100 ms apart starts the timer on the first key
                // and restarts it on the second, so setFilter runs once, about 250 ms after the
                // last key.
                if (_Filter_Fulltext != value)
                {
                    _Filter_Fulltext= value;
                    OnPropertyChanged("Filter_Fulltext");
                    // Stopping before starting makes the 250 ms countdown begin again from the
                    // latest edit instead of an earlier one.
                    if (FulltextTimer.IsEnabled) FulltextTimer.Stop();
                    FulltextTimer.Start();
                }
            }
        }
        #endregion

        #endregion
        #region" CONSTRUCTORS "
        public VM_APP_Order()

        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {

            }
            FulltextTimer.Tick += FulltextTimer_Tick;
            FulltextTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);
            // Not awaited, so construction finishes at once; the returned Task is discarded, and
            // any exception thrown after the delay stays inside it.
            InitOrdersWithDelay();
            
            // All commands are created here after the timer is wired; their setters raise
            // PropertyChanged, so bindings made earlier still pick them up.
            GoToSortimentCommand = new RelayCommand(async () => await _GoToSortimentCommand());
            GoToOrdersAndSendCommand = new RelayCommand(async () => await _GoToOrdersAndSendCommand());
            GoToOrdersAndSaveCommand = new RelayCommand(async () => await _GoToOrdersAndSaveCommand());
            GoToConfirmOrderCommand = new RelayCommand(async () => await _GoToConfirmOrderCommand());
            ToggleParametersVissible = new RelayCommand(async () => await _ToggleParametersVisible());
            ToggleNoteVissible = new RelayCommand(async () => await _ToggleNoteVissible());
            FilterReset = new RelayCommand(async () => await _FilterReset());
            FilterHome = new RelayCommand(async () => await _FilterHome());
        }

        private async Task InitOrdersWithDelay()
        {
            // Waits 5 seconds before touching DI.DI.VM_ORS. The value of Code is thrown away, so
            // the read matters only for what evaluating that chain does.
            await Task.Delay(5000);
            _ = DI.DI.VM_ORS.Code;
        }

        #endregion

        /// <summary>Hledání se použije až chvíli po posledním stisku klávesy (jako v sortimentu)</summary>
        private void FulltextTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first turns the repeating DispatcherTimer into a one-shot, so setFilter
            // runs once per pause in typing.
            FulltextTimer.Stop();
            setFilter();
        }

        /// <summary>
        /// Shared by all four navigation methods as the flag expression handed to RunCommandAsync.
        /// </summary>
        bool _GoToIsRunning = false;
        public bool GoToIsRunning
        {
            get { return _GoToIsRunning; }
            set
            {
                if (_GoToIsRunning == value) return;
                _GoToIsRunning = value;
                OnPropertyChanged("GoToIsRunning");

            }
        }
        public async Task _GoToSortimentCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {

                // Changes page without checking the item count, unlike confirm and send.
                DI.DI.VM_APP.GoToPage(ApplicationPage.APP_Sortiment);

            });
        }
        public async Task _GoToConfirmOrderCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {
                // With zero order items the command does nothing and the page stays as it is.
                if (DI.DI.VM_APP.OrderItemsCount > 0)
                {
                    DI.DI.VM_APP.GoToPage(ApplicationPage.APP_ConfirmOrder);
                }
            });
        }
        public async Task _GoToOrdersAndSendCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {
                if (DI.DI.VM_APP.OrderItemsCount > 0)
                {
                    // The new order is created from the current selection first. Then
                    // selected_Order, as it stands after that call, is deselected and activated
                    // for selected_OrderTYpe, and sending is started. Next the live-orders command
                    // runs if it can, and only then does the page change.
                    DI.DI.VM_APP.CreateNewOrderFromSelectedAndCleanUp();
                    DI.DI.VM_APP.selected_Order.isSelected = false;
                    DI.DI.VM_APP.selected_Order._SetActive(DI.DI.VM_APP.selected_OrderTYpe);
                    DI.DI.VM_APP.StartTimerForSendingOrders(true);
                    // Execute is skipped, not forced, when the command reports it cannot run.
                    if (DI.DI.VM_ORS.OrdersLiveCommand.CanExecute(null))
                    {
                        DI.DI.VM_ORS.OrdersLiveCommand.Execute(null);
                    }
                    DI.DI.VM_APP.GoToPage(ApplicationPage.APP_Orders);
                }
            });
        }
        public async Task _GoToOrdersAndSaveCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {

                // Performs no item-count check and no work on the order; it only changes page.
                DI.DI.VM_APP.GoToPage(ApplicationPage.APP_Orders);

            });
        }
    }
}
