/*
 * Builds the order and order-line lists the user sees by merging sales orders loaded through DB
 * with orders still kept locally, then shows both as filtered ListCollectionViews. The constructor
 * calls FillOrders first and then wires RelayCommands that switch the order or line list type and
 * reapply the matching filter. setFilter picks orders by delivery state, and setLineFilter limits
 * lines to the selected order and optionally to undelivered states. Setting Order_Selected
 * reapplies the line filter. Every fill replaces both views, so it rebuilds both filters at its
 * end.
 */
#region USINGS
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using EvraDor.Data;
using EvraDor.DI;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using Sentry;
using Sentry.Protocol;
using PRITENIX;
#endregion

namespace EvraDor.ViewModels
{
    public class VM_APP_Orders: VM_APP_base
	{
		private ICommand? _cmdOrdersAll;
		private ICommand? _cmdOrdersLive;
		private ICommand? _cmdOrdersUndelivered;
		private ICommand? _cmdLinesAll;
		private ICommand? _cmdLinesUndelivered;
		private ICommand? _cmdRenewUndelivered;
		private ICommand? _cmdReload;
		private ListCollectionView? _Orders;
		private ListCollectionView? _Lines;
		private eis_salesorder? _Order_Selected;
		private eis_salesorder? _LastOrder;
		/// <summary>
		/// Starts at the enum's default value, while the line list type starts at Undelivered.
		/// </summary>
		private E.OrdersList _OrderListType;
		private EvraDor.E.OrderLinesList _OrderLinesListType = E.OrderLinesList.Undelivered;
		/// <summary>
		/// The last combined predicates built by setFilter and setLineFilter, kept so they can be
		/// assigned to the views.
		/// </summary>
		private Predicate<object>? predicateOrders;
		private Predicate<object>? predicateLines;
		public ICommand OrdersAllCommand
		{
			get => _cmdOrdersAll!;
			set
			{
				if (Equals(_cmdOrdersAll, value))
					return;
				_cmdOrdersAll = value;
				OnPropertyChanged("OrdersAllCommand");
			}
		}
		public ICommand OrdersLiveCommand
		{
			get => _cmdOrdersLive!;
			set
			{
				if (Equals(_cmdOrdersLive, value))
					return;
				_cmdOrdersLive = value;
				OnPropertyChanged("OrdersLiveCommand");
			}
		}
		public ICommand OrdersUndeliveredCommand
		{
			get => _cmdOrdersUndelivered!;
			set
			{
				if (Equals(_cmdOrdersUndelivered, value))
					return;
				_cmdOrdersUndelivered = value;
				OnPropertyChanged("OrdersUndeliveredCommand");
			}
		}
		public ICommand LinesAllCommand
		{
			get => _cmdLinesAll!;
			set
			{
				if (Equals(_cmdLinesAll, value))
					return;
				_cmdLinesAll = value;
				OnPropertyChanged("LinesAllCommand");
			}
		}
		public ICommand LinesUndeliveredCommand
		{
			get => _cmdLinesUndelivered!;
			set
			{
				if (Equals(_cmdLinesUndelivered, value))
					return;
				_cmdLinesUndelivered = value;
				OnPropertyChanged("LinesUndeliveredCommand");
			}
		}
		public ICommand RenewUndeliveredCommand
		{
			get => _cmdRenewUndelivered!;
			set
			{
				if (Equals(_cmdRenewUndelivered, value))
					return;
				_cmdRenewUndelivered = value;
				OnPropertyChanged("RenewUndeliveredCommand");
			}
		}
		public ICommand ReloadCommand
		{
			get => _cmdReload!;
			set
			{
				if (Equals(_cmdReload, value))
					return;
				_cmdReload = value;
				OnPropertyChanged("ReloadCommand");
			}
		}
        /// <summary>
        /// FillOrders runs before any command exists; if it fails it only logs, Orders can stay
        /// null, and setFilter then has nothing to filter.
        /// </summary>
        public VM_APP_Orders()
        {
            FillOrders();

            OrdersLiveCommand = new RelayCommand(async () => { await _OrdersLiveCommand(); });
            OrdersUndeliveredCommand = new RelayCommand(async () => { await _OrdersUndeliveredCommand(); });
            OrdersAllCommand = new RelayCommand(async () => { await _OrdersAllCommand(); });

            LinesAllCommand = new RelayCommand(async () => { await _LinesAllCommand(); });
            LinesUndeliveredCommand = new RelayCommand(async () => { await _LinesUndeliveredCommand(); });

            ReloadCommand = new RelayCommand(async () => { await _ReloadCommand(); });
			RenewUndeliveredCommand = new RelayCommand( async () => { await _RenewUndeliveredCommand(); });
        }

        public ListCollectionView? Orders
        {
			get => _Orders;
            set
            {
                if (Equals(_Orders, value))
                    return;
                _Orders = value;
                OnPropertyChanged("Orders");
            }
        }
        public ListCollectionView? Lines
        {
	        get => _Lines;
	        set
	        {
		        if (Equals(_Lines, value))
			        return;
		        _Lines = value;
		        OnPropertyChanged("Lines");
	        }
        }
        public eis_salesorder? Order_Selected
        {
	        get => _Order_Selected;
	        set
	        {
		        if (Equals(_Order_Selected, value))
			        return;
		        _Order_Selected = value;
		        OnPropertyChanged("Order_Selected");
		        // Keeps the line view in step with the selection; a null selection lets lines of
		        // every order through.
		        setLineFilter();
	        }
        }
        /// <summary>
        /// Read by FillOrders: after a refill, the order with the same LocalId becomes
        /// Order_Selected and this is cleared.
        /// </summary>
        public eis_salesorder? LastOrder
        {
	        get => _LastOrder;
	        set
	        {
		        if (Equals(_LastOrder, value))
			        return;
		        _LastOrder = value;
		        OnPropertyChanged("LastOrder");
	        }
        }
        public E.OrdersList OrderListType
        {
	        get => _OrderListType;
	        set
	        {
		        if (_OrderListType == value)
			        return;
		        _OrderListType = value;
		        OnPropertyChanged(nameof(OrderListType));
	        }
        }
        public E.OrderLinesList OrderLinesListType
        {
	        get => _OrderLinesListType;
	        set
	        {
		        if (_OrderLinesListType == value)
			        return;
		        _OrderLinesListType = value;
		        OnPropertyChanged(nameof(OrderLinesListType));
	        }
        }

		/// <summary>
		/// These handlers contain no await, so each runs to completion synchronously when the
		/// command fires.
		/// </summary>
		public async Task _OrdersLiveCommand()
		{
			OrderListType = E.OrdersList.Live;
			setFilter();
		}

        public async Task _OrdersUndeliveredCommand()
        {
	        OrderListType = E.OrdersList.Undelivered;
	        // Clearing the selection also reapplies the line filter, so the line list shows lines
	        // from all orders.
	        Order_Selected = null;
	        setFilter();
        }
        public async Task _OrdersAllCommand()
        {
	        OrderListType = E.OrdersList.All;
	        setFilter();
        }

        public async Task _LinesAllCommand()
        {
	        OrderLinesListType = E.OrderLinesList.All;
	        setLineFilter();
        }

        public async Task _LinesUndeliveredCommand()
        {
	        OrderLinesListType = E.OrderLinesList.Undelivered;
	        setLineFilter();
        }
        
        /// <summary>
        /// Rebuilds both views from scratch, so any filter on them is recreated inside FillOrders.
        /// </summary>
        public async Task _ReloadCommand()
        {
	        FillOrders();
        }
        /// <summary>
        /// Deletes every row of LocalOrderLinesSolved and saves only when at least one row was
        /// removed; the shown views are not refilled here.
        /// </summary>
        public async Task _RenewUndeliveredCommand()
        {
	        bool dirty = false;

	        using ApplicationDBContext db = new();

	        foreach (var localLine in
	                 db.LocalOrderLinesSolved.Where(x => true).ToList())
	        {
		        db.Remove(localLine);
		        dirty = true;
	        }

	        if (dirty)
	        {
		        db.SaveChanges();
	        }
        }

        /// <summary>
        /// Live keeps orders that are Nevykryto or Objednano, Undelivered keeps only Nevykryto, and
        /// All keeps everything; the fulltext predicate always passes. Items are cast to
        /// eis_salesorder.
        /// </summary>
        internal void setFilter()
        {
	        if (!Equals(Orders, null))
	        {
		        Predicate<object> OrderVisible = (object item) => { return true; };
		        Predicate<object> fulltext = (object item) => { return true; };

		        switch (OrderListType)
		        {
			        case E.OrdersList.Live:
				        OrderVisible = (object item) => ((eis_salesorder)item).StavDodani == E.OrderDeliveryState.Nevykryto ||
				                                        ((eis_salesorder)item).StavDodani == E.OrderDeliveryState.Objednano;
				        break;
			        case E.OrdersList.Undelivered:
				        OrderVisible = (object item) =>
					        ((eis_salesorder)item).StavDodani == E.OrderDeliveryState.Nevykryto;
				        break;
			        case E.OrdersList.All:
				        break;
		        }

		        predicateOrders = (object f) =>
			        OrderVisible(f) && fulltext(f);
	        }
	        else
	        {
		        // With no view there is nothing to filter, so the stored predicate is cleared.
		        predicateOrders = null;
	        }

	        if (!Equals(Orders, null))
		        Orders.Filter = predicateOrders;
        }
        /// <summary>
        /// Does nothing while Lines is null, leaving predicateLines as it was.
        /// </summary>
        internal void setLineFilter()
        {
	        if (!Equals(Lines, null))
	        {
		        Predicate<object> LineVisible = (object item) => { return true; };
		        Predicate<object> OrderHeaderVisible = (object item) => { return true; };
		        Predicate<object> fulltext = (object item) => { return true; };

		        if (!Equals(Order_Selected, null))
		        {
			        // Lines link to orders through GlobalId; local orders get a negated LocalId as
			        // GlobalId and their lines carry the same value, so LocalId 7 gives GlobalId
			        // -7 and lines with ID_eis_salesorder -7.
			        OrderHeaderVisible = (object item) =>
				        ((eis_salesorderline)item).ID_eis_salesorder == Order_Selected.GlobalId;
		        }

		        switch (OrderLinesListType)
		        {
			        case E.OrderLinesList.All:
				        break;
			        case E.OrderLinesList.Undelivered:
				        // Undelivered keeps lines that are Nevykryto or Nevykryto_Nedostupne.
				        LineVisible = (object item) =>
					        ((eis_salesorderline)item).StavDodani == E.OrderLineDeliveryState.Nevykryto ||
					        ((eis_salesorderline)item).StavDodani == E.OrderLineDeliveryState.Nevykryto_Nedostupne;
				        break;
		        }


		        predicateLines = (object f) =>
			        OrderHeaderVisible(f) && LineVisible(f) && fulltext(f);

		        Lines!.Filter = predicateLines;
	        }
        }

        /// <summary>
        /// Loads server orders and all their lines, adds local orders missing on the server with
        /// lines built from product data, deletes local copies of orders the server already has,
        /// then builds sorted, filtered views and restores the last selection.
        /// </summary>
        public void FillOrders()
        {
	        try
			{
		        bool dirty = false;

				Dictionary<long, eis_salesorder>? ServerSideOrders = DB.getSalesOrders(SE.DBType.PRIVATE_DATA);
				ObservableCollection<eis_salesorderline>? lines = null;
				// A failed line load is logged and the method returns, keeping the previous Orders
				// and Lines views.
				try
				{
					lines = DB.getAllSalesOrderLinesAll(SE.DBType.PRIVATE_DATA, ServerSideOrders);
				}
				catch (Exception ex)
				{
					PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Function = "FillOrders", Message = "Nelze načíst řádky objednávek: " + ex.Message });
					return;
				}

				DB.getSalesOrderLinesInfo(SE.DBType.PRIVATE_DATA, "table", 1);
				ObservableCollection<eis_salesorder> localOrders = DI.DI.VM_APP.LocalOrders;
		        List<eis_salesorder> orders = ServerSideOrders.Values.ToList();

		        #region Přidání lokálních objednávek
		        foreach (eis_salesorder item in localOrders)
				{
					#region Lokální objednávky, které ještě nejsou na MS
					// A local order counts as already on the server when some server order's ExtId
					// equals its VoucherNr.
					if (ServerSideOrders.Values
						    .Where(x => x.ExtId == item.VoucherNr)
						    .FirstOrDefault() == null)
					{
						item.SalesOrderSlaveVykrytiStatus = E.SalesOrderSlaveVykrytiStatus.NONE;
						item.SalesOrderMasterVykrytiStatus = E.SalesOrderMasterVykrytiStatus.OcekavaZpracovani;
						item.GlobalId = -(int)item.LocalId;

						decimal bytotalamountvat = 0;
						decimal byTotalAmount = 0;

						// Fills LocalLines, whose keys are matched against product ExtId and whose
						// values become line quantities.
						item.LoadDataFromJSON();
						foreach (KeyValuePair<string, int> line in item.LocalLines)
						{
							eis_salesorderline orderLine = new eis_salesorderline { Quantity = line.Value };
                            // A reward order yields zero-priced lines named "dárek", and both
                            // running totals are reset to zero.
                            if (item.isReward)
                            {
	                            orderLine.UnitPrice = 0;
	                            orderLine.SazbaDesetiny = 0;
	                            orderLine.TotalPriceVat = 0;
	                            byTotalAmount = 0;
	                            bytotalamountvat = 0;
	                            orderLine.Name = "dárek";
	                            orderLine.Kod = "";
	                        } 
							else
							{

								// When no product has this ExtId, the line keeps its default
								// price, adds nothing to the totals and gets an empty Kod.
								VM_eis_product? VM_product = DI.DI.VM_APP.AllProducts.FirstOrDefault(VM => VM.ExtId == line.Key);
								if (!Equals(VM_product, null))
								{
									// The unit price depends on the order's PREDZASOBENI_Typ; any
									// other value leaves UnitPrice at its default.
									switch (item.PREDZASOBENI_Typ)
									{
										case E.Sortiment_Terminy.STANDART:
											orderLine.UnitPrice = VM_product.Price;
											break;
										case E.Sortiment_Terminy.TERMIN1:
											orderLine.UnitPrice = VM_product.Price_P1_NoDiscount;
											break;
										case E.Sortiment_Terminy.TERMIN2:
											orderLine.UnitPrice = VM_product.Price_P2_NoDiscount;
											break;
									}


									int desetinyDPH = DI.DI.VM_APP.getDesetinyDPH(VM_product.ID_VatCode);

									orderLine.SazbaDesetiny = desetinyDPH;
									// The rate is divided by 1000: with a rate of 210 the factor
									// is 1.21, so 2 units at 100 give 242.
									orderLine.TotalPriceVat = orderLine.Quantity * orderLine.UnitPrice * (1 + (System.Convert.ToDecimal(desetinyDPH) / 1000));
									byTotalAmount += orderLine.Quantity * orderLine.UnitPrice;
									bytotalamountvat += orderLine.TotalPriceVat;
									
									orderLine.Name = VM_product.Name;
									orderLine.Kod = VM_product.VoucherNr;
								}
								else orderLine.Kod = "";
						}

							orderLine.ID_eis_salesorderline = 654;
							orderLine.Dodano = 0;
							orderLine.StavPolozkyObjednavky = E.StavPolozkyObjednavky.OcekavaZpracovani;
							orderLine.StavDodani = E.OrderLineDeliveryState.Objednano;
							orderLine.ID_eis_salesorder = -(int)item.LocalId;

							// lines is non-null here, since a failed load has already returned.
							lines.Add(orderLine);
						}

						item.TotalAmountVat = bytotalamountvat;
						item.TotalAmount = byTotalAmount;
						item.MasteStateDate = item.DateCreated;
						orders.Add(item);
					}
					#endregion
					#region Lokální objednáky, které již na MS jsou
					else
					{
						// The server already has this order, so its local rows are deleted; dirty
						// then makes the shared LocalOrders collection reload.
						bool byDirty = false;
						using ApplicationDBContext localdb = new();
						var olditm = localdb.LocalSalesOrders.Where(x => x.LocalId == item.LocalId).ToList();

						foreach (var itm in olditm)
						{
							localdb.Remove(itm);
							byDirty = true;
							dirty = true;
						}
						if (byDirty)
						{
							localdb.SaveChanges();
						}

					}
					#endregion
				}
				#endregion

				if (dirty)
				{
					using ApplicationDBContext localdb = new();
					// Reloads LocalOrders from the database, keeping only rows whose LocalId is
					// above VM_Application.ciPocetSlotu.
					DI.DI.VM_APP.LocalOrders = new ObservableCollection<eis_salesorder>(localdb.LocalSalesOrders.Where(s => s.LocalId > VM_Application.ciPocetSlotu).ToList());
				}
				// Drops orders with status MoneyS5_Deleted and lists the newest DateCreated first.
				ObservableCollection<eis_salesorder>? RefreshedCollection = new ObservableCollection<eis_salesorder>(orders
					.Where(y =>
					{ return (y.Status != E.SalesOrderStatus.MoneyS5_Deleted); })
                    .OrderByDescending(o => o.DateCreated)
					.ToList());
				// New views carry no filter, so both filters are reapplied after the selection is
				// restored.
				Orders = new ListCollectionView(RefreshedCollection);
				Lines = new ListCollectionView(lines);

				// A LastOrder that is no longer in the list leaves the selection unchanged, but it
				// is still cleared.
				if (!Equals(LastOrder, null))
				{
					eis_salesorder? order = RefreshedCollection.Where(x => x.LocalId == LastOrder.LocalId).FirstOrDefault();
					if (!Equals(order, null))
					{
						Order_Selected = order;
					}
					LastOrder = null;
				}
				setFilter();
		        setLineFilter();
			}
			catch (Exception ex)
			{
				// Pauses when a debugger is attached; the error is then logged and the previous
				// views stay in place.
				Debugger.Break();
				PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Function = "FillOrders", Message = "Nelze načíst objednávky: " + ex.Message });
			}

		}
    }
}
