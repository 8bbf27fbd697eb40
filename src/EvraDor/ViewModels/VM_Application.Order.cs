using EvraDor.Data;
using EvraDor.E;
using EvraDor.Models;
using EvraDor.Models.HelperClasses;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using LandaTor_Dalteto.G;
using MelriRex.HUB;
using Newtonsoft.Json;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Objednávky: devět rozpracovaných slotů (A–E, T1_1, T1_2, T2_1, T2_2), vybraná objednávka a její součty,
    /// předzásobení, lokální (neodeslané) objednávky, jejich odesílání HUBu a sdílení slotů přes HUB.
    /// </summary>
    public partial class VM_Application
    {
        #region SLOTY

        /// <summary>Počet slotů; slot WorkOrder wo má v LocalSalesOrders LocalId = (int)wo + 1, lokální objednávky vyšší.</summary>
        internal const int ciPocetSlotu = 9;

        /// <summary>
        /// Guards _Sloty and the per-database caches that ZkontrolujDB resets.
        /// </summary>
        readonly object _lockFor_Sloty = new object();
        eis_salesorder[] _Sloty;
        string _sDB_Objednavek;

        /// <summary>
        /// Sloty a lokální objednávky leží v lokální DB vybraného uživatele (Local_Individual), dodací adresy jsou jeho:
        /// při změně té DB se zapomenou a načtou znovu; vybraný je opět Order01.
        /// </summary>
        void ZkontrolujDB()
        {
            // A C# lock is re-entrant, so Slot can call this while it already holds
            // _lockFor_Sloty.
            lock (_lockFor_Sloty)
            {
                string sDB = SG.OS_Konfigurace.Local_Individual.DBFilesName;
                if (sDB == _sDB_Objednavek)
                {
                    return;
                }
                _sDB_Objednavek = sDB;
                // Only the caches are dropped. The next access to a slot, LocalOrders or
                // DodaciAdresy reloads it from the new database. The selection fields are reset
                // directly, without change notifications.
                _Sloty = null;
                _selected_Order = null;
                _selected_OrderTYpe = WorkOrder.Order_A;
                _TERMIN_SELECTED = Sortiment_Terminy.STANDART;
                _LocalOrders = null;
                _DodaciAdresy = null;
            }
        }

        /// <summary>
        /// Slot objednávky. Při prvním použití načte všech devět slotů z LocalSalesOrders a chybějící tam založí,
        /// takže nová lokální objednávka vždy dostane LocalId za sloty.
        /// </summary>
        eis_salesorder Slot(WorkOrder wo)
        {
            lock (_lockFor_Sloty)
            {
                ZkontrolujDB();
                if (_Sloty == null)
                {
                    using ApplicationDBContext db = new ApplicationDBContext();
                    // LocalId 1..9 are the slots. Every row above ciPocetSlotu is a local order.
                    Dictionary<long, eis_salesorder> ulozene = db.LocalSalesOrders.Where(x => x.LocalId <= ciPocetSlotu).ToDictionary(x => x.LocalId);
                    eis_salesorder[] sloty = new eis_salesorder[ciPocetSlotu];
                    for (int i = 0; i < ciPocetSlotu; i++)
                    {
                        if (ulozene.TryGetValue(i + 1, out eis_salesorder slot))
                        {
                            // JSON is loaded only from a NoteInt of at least two characters, such
                            // as "{}". A null or shorter NoteInt is left as it is.
                            if (slot.NoteInt?.Length >= 2)
                            {
                                slot.LoadDataFromJSON();
                            }
                        }
                        else
                        {
                            // Missing slots are inserted here, before any local order can be
                            // saved, so ids 1..9 stay taken by slots.
                            slot = new eis_salesorder { LocalId = i + 1 };
                            db.LocalSalesOrders.Add(slot);
                        }
                        sloty[i] = slot;
                    }
                    db.SaveChanges();
                    _Sloty = sloty;
                }
                // The WorkOrder value is both the array index and LocalId - 1, so WorkOrder must
                // keep exactly the values 0..8.
                return _Sloty[(int)wo];
            }
        }

        public eis_salesorder Order01 => Slot(WorkOrder.Order_A);
        public eis_salesorder Order02 => Slot(WorkOrder.Order_B);
        public eis_salesorder Order03 => Slot(WorkOrder.Order_C);
        public eis_salesorder Order04 => Slot(WorkOrder.Order_D);
        public eis_salesorder Order05 => Slot(WorkOrder.Order_E);
        public eis_salesorder OrderT1_01 => Slot(WorkOrder.Order_T1_1_F);
        public eis_salesorder OrderT1_02 => Slot(WorkOrder.Order_T1_2_G);
        public eis_salesorder OrderT2_01 => Slot(WorkOrder.Order_T2_1_H);
        public eis_salesorder OrderT2_02 => Slot(WorkOrder.Order_T2_2_I);

        eis_salesorder _selected_Order;
        /// <summary>
        /// Vybraný slot, jehož položky jsou v OrderQty produktů (eis_salesorder._SetActive).
        /// Dokud uživatel žádný nevybral, je vybraný Order01 (odpovídá výchozímu selected_OrderTYpe a TERMIN_SELECTED).
        /// </summary>
        public eis_salesorder selected_Order
        {
            get
            {
                ZkontrolujDB();
                // The default selection is set without a change notification. Only the setter
                // raises one, and the setter does not touch isSelected.
                if (_selected_Order == null)
                {
                    _selected_Order = Order01;
                    _selected_Order.isSelected = true;
                }
                return _selected_Order;
            }
            set { if (object.Equals(_selected_Order, value)) return; _selected_Order = value; OnPropertyChanged(); }
        }

        WorkOrder _selected_OrderTYpe = WorkOrder.Order_A;
        public WorkOrder selected_OrderTYpe { get => _selected_OrderTYpe; set { if (_selected_OrderTYpe == value) return; _selected_OrderTYpe = value; OnPropertyChanged(); } }

        Sortiment_Terminy _TERMIN_SELECTED = Sortiment_Terminy.STANDART;
        /// <summary>Termín vybraného slotu: STANDART pro A–E, TERMIN1 pro T1_*, TERMIN2 pro T2_* (ceny produktů podle něj)</summary>
        public Sortiment_Terminy TERMIN_SELECTED { get => _TERMIN_SELECTED; set { if (_TERMIN_SELECTED == value) return; _TERMIN_SELECTED = value; OnPropertyChanged(); } }

        #endregion

        #region UDAJE VYBRANE OBJEDNAVKY

        SalesOrderPayment _OrderPayment = SalesOrderPayment.Invoice;
        public SalesOrderPayment OrderPayment { get => _OrderPayment; set { if (_OrderPayment == value) return; _OrderPayment = value; OnPropertyChanged(); } }

        SalesOrderDelivery _OrderDelivery = SalesOrderDelivery.Spedice;
        public SalesOrderDelivery OrderDelivery { get => _OrderDelivery; set { if (_OrderDelivery == value) return; _OrderDelivery = value; OnPropertyChanged(); } }

        string _OrderNote;
        public string OrderNote { get => _OrderNote; set { if (_OrderNote == value) return; _OrderNote = value; OnPropertyChanged(); } }

        ObservableCollection<Nastaveni.DodaciAdresa> _DodaciAdresy;
        /// <summary>Dodací adresy zákazníka (u matky její pobočky); načtou se při prvním použití.</summary>
        public ObservableCollection<Nastaveni.DodaciAdresa> DodaciAdresy
        {
            get
            {
                ZkontrolujDB();
                // Loaded once per database. ZkontrolujDB clears it when the user's database
                // changes.
                return _DodaciAdresy ??= DB.getDodaciAdresy(SE.DBType.PRIVATE_DATA);
            }
            set { if (object.Equals(_DodaciAdresy, value)) return; _DodaciAdresy = value; OnPropertyChanged(); }
        }

        Nastaveni.DodaciAdresa? _OrderDeliveryAdressSelected;
        public Nastaveni.DodaciAdresa? OrderDeliveryAdressSelected { get => _OrderDeliveryAdressSelected; set { if (object.Equals(_OrderDeliveryAdressSelected, value)) return; _OrderDeliveryAdressSelected = value; OnPropertyChanged(); } }

        bool _SaveOrderNeeded;
        /// <summary>Uživatel změnil množství ve vybraném slotu; časovač sdílených objednávek slot uloží (SaveTempOrder).</summary>
        public bool SaveOrderNeeded { get => _SaveOrderNeeded; set { if (_SaveOrderNeeded == value) return; _SaveOrderNeeded = value; OnPropertyChanged(); } }

        /// <summary>Položky vybrané objednávky: ExtId produktu → objednané množství.</summary>
        public Dictionary<string, int> GetItems()
        {
            Dictionary<string, int> res = new Dictionary<string, int>();
            // Only products with a positive quantity are included. If an ExtId repeats, the last
            // quantity wins.
            foreach (VM_eis_product k in AllProducts.Where(x => x.OrderQty > 0))
            {
                res[k.ExtId] = k.OrderQty;
            }
            return res;
        }

        /// <summary>
        /// NoteInt vybrané objednávky: JSON LocalOrderNoteInt s termínem předzásobení (a splatností vybrané varianty) a položkami.
        /// </summary>
        public string GetOrderNoteJSON(out Dictionary<string, int> res)
        {
            res = GetItems();
            // Splatnost is default for STANDART, and also when no variant of the selected term is
            // chosen.
            LocalOrderNoteInt note = new LocalOrderNoteInt
            {
                LocalOrder = res,
                TransportOrder = new TransportOrder
                {
                    Termin = TERMIN_SELECTED switch
                    {
                        Sortiment_Terminy.TERMIN1 => Order_Termin.TERMIN1,
                        Sortiment_Terminy.TERMIN2 => Order_Termin.TERMIN2,
                        _ => Order_Termin.STANDART,
                    },
                    TERMIN_Splatnost = TERMIN_SELECTED switch
                    {
                        Sortiment_Terminy.TERMIN1 => SelectedPredzasobeniTerminP1?.Splatnost ?? default,
                        Sortiment_Terminy.TERMIN2 => SelectedPredzasobeniTerminP2?.Splatnost ?? default,
                        _ => default,
                    },
                },
            };
            return JsonConvert.SerializeObject(note);
        }

        #endregion

        #region SOUCTY

        int _OrderItemsCount;
        /// <summary>Počet produktů s nenulovým množstvím ve vybrané objednávce</summary>
        public int OrderItemsCount { get => _OrderItemsCount; set { if (_OrderItemsCount == value) return; _OrderItemsCount = value; OnPropertyChanged(); } }

        decimal _OrderSumPoints;
        public decimal OrderSumPoints { get => _OrderSumPoints; set { if (_OrderSumPoints == value) return; _OrderSumPoints = value; OnPropertyChanged(); } }

        decimal _OrderSumNoDiscountWithoutVAT;
        /// <summary>Cena bez DPH před slevou</summary>
        public decimal OrderSumNoDiscountWithoutVAT { get => _OrderSumNoDiscountWithoutVAT; set { if (_OrderSumNoDiscountWithoutVAT == value) return; _OrderSumNoDiscountWithoutVAT = value; OnPropertyChanged(); } }

        decimal _OrderSumNoDiscountDifference;
        /// <summary>Sleva celkem (součet TotalPriceDisc)</summary>
        public decimal OrderSumNoDiscountDifference { get => _OrderSumNoDiscountDifference; set { if (_OrderSumNoDiscountDifference == value) return; _OrderSumNoDiscountDifference = value; OnPropertyChanged(); } }

        decimal _OrderSumWihoutVAT;
        public decimal OrderSumWihoutVAT { get => _OrderSumWihoutVAT; set { if (_OrderSumWihoutVAT == value) return; _OrderSumWihoutVAT = value; OnPropertyChanged(); } }

        decimal _OrderSumVAT;
        public decimal OrderSumVAT { get => _OrderSumVAT; set { if (_OrderSumVAT == value) return; _OrderSumVAT = value; OnPropertyChanged(); } }

        decimal _OrderSumTotal;
        /// <summary>Cena s DPH</summary>
        public decimal OrderSumTotal { get => _OrderSumTotal; set { if (_OrderSumTotal == value) return; _OrderSumTotal = value; OnPropertyChanged(); } }

        decimal _OrderSumVATLow;
        public decimal OrderSumVATLow { get => _OrderSumVATLow; set { if (_OrderSumVATLow == value) return; _OrderSumVATLow = value; OnPropertyChanged(); } }

        decimal _OrderSumVATBase;
        public decimal OrderSumVATBase { get => _OrderSumVATBase; set { if (_OrderSumVATBase == value) return; _OrderSumVATBase = value; OnPropertyChanged(); } }

        decimal _OrderSumVATZero;
        public decimal OrderSumVATZero { get => _OrderSumVATZero; set { if (_OrderSumVATZero == value) return; _OrderSumVATZero = value; OnPropertyChanged(); } }

        decimal _OrderSumBaseLow;
        public decimal OrderSumBaseLow { get => _OrderSumBaseLow; set { if (_OrderSumBaseLow == value) return; _OrderSumBaseLow = value; OnPropertyChanged(); } }

        decimal _OrderSumBaseBase;
        public decimal OrderSumBaseBase { get => _OrderSumBaseBase; set { if (_OrderSumBaseBase == value) return; _OrderSumBaseBase = value; OnPropertyChanged(); } }

        decimal _OrderSumBaseZero;
        public decimal OrderSumBaseZero { get => _OrderSumBaseZero; set { if (_OrderSumBaseZero == value) return; _OrderSumBaseZero = value; OnPropertyChanged(); } }

        bool _OrderTransportToPay;
        /// <summary>Objednávka obsahuje produkt bez dopravy zdarma (VM_eis_product.DopravaZdarma)</summary>
        public bool OrderTransportToPay { get => _OrderTransportToPay; set { if (_OrderTransportToPay == value) return; _OrderTransportToPay = value; OnPropertyChanged(); } }

        string _OrderDeliveryPriceText = "Dopravu máte zdarma.";
        public string OrderDeliveryPriceText { get => _OrderDeliveryPriceText; set { if (_OrderDeliveryPriceText == value) return; _OrderDeliveryPriceText = value; OnPropertyChanged(); } }

        /// <summary>
        /// Přepočítá součty vybrané objednávky z produktů s nenulovým množstvím: body, ceny bez DPH (před slevou i po ní),
        /// základy a DPH podle typu sazby (VatCodes), cenu s DPH, počet položek a dopravu.
        /// </summary>
        public void ReCalcOrder()
        {
            if (AllProducts == null)
            {
                return;
            }
            int iPocet = 0;
            decimal body = 0, bezSlevy = 0, sleva = 0, bezDPH = 0;
            decimal[] zaklad = new decimal[3];
            decimal[] dph = new decimal[3];
            bool bDopravaPlacena = false;
            // Works on a snapshot of the products that have a quantity.
            foreach (VM_eis_product k in AllProducts.Where(x => x.OrderQty > 0).ToList())
            {
                iPocet++;
                body += k.TotalPoints;
                bezSlevy += k.TotalPriceNoDiscount;
                sleva += k.TotalPriceDisc;
                bezDPH += k.TotalPrice;
                // zaklad and dph are indexed by VatType, so VatType must stay within 0..2.
                VatCodes.TryGetValue(k.ID_VatCode, out myVatCode vc);
                zaklad[(int)vc.VatType] += k.TotalPrice;
                // desetinyDPH is the rate in tenths of a percent: a TotalPrice of 100 with 210
                // gives 21 of VAT. Line amounts are summed unrounded.
                dph[(int)vc.VatType] += k.TotalPrice * vc.desetinyDPH / 1000m;
                bDopravaPlacena |= !k.DopravaZdarma;
            }
            // Rounding happens once per rate type, not per line. Three lines of 0.333 sum to 0.999
            // and round to 1.00. A midpoint such as 0.125 goes to 0.13.
            for (int i = 0; i < dph.Length; i++)
            {
                dph[i] = Math.Round(dph[i], 2, MidpointRounding.AwayFromZero);
            }

            OrderItemsCount = iPocet;
            OrderSumPoints = body;
            OrderSumNoDiscountWithoutVAT = bezSlevy;
            OrderSumNoDiscountDifference = sleva;
            OrderSumWihoutVAT = bezDPH;
            OrderSumBaseZero = zaklad[(int)VatType.Zero];
            OrderSumBaseLow = zaklad[(int)VatType.Low];
            OrderSumBaseBase = zaklad[(int)VatType.Base];
            OrderSumVATZero = dph[(int)VatType.Zero];
            OrderSumVATLow = dph[(int)VatType.Low];
            OrderSumVATBase = dph[(int)VatType.Base];
            OrderSumVAT = dph.Sum();
            // The total adds the rounded VAT to the unrounded net sum.
            OrderSumTotal = bezDPH + OrderSumVAT;
            OrderTransportToPay = bDopravaPlacena;
            // A single product without free delivery is enough to make delivery payable.
            OrderDeliveryPriceText = bDopravaPlacena ? "Objednávka obsahuje zboží bez dopravy zdarma." : "Dopravu máte zdarma.";

            // Uses the field rather than selected_Order, so a recalculation never creates or
            // selects Order01.
            _selected_Order?.ChangedLinesCount();
        }

        #endregion

        #region PREDZASOBENI

        int _PREDZASOBENI_MinimalniHodnotaBezDPH;
        /// <summary>Minimální hodnota objednávky předzásobení bez DPH (agb_hlavni, předzásobení varianty)</summary>
        public int PREDZASOBENI_MinimalniHodnotaBezDPH { get => _PREDZASOBENI_MinimalniHodnotaBezDPH; set { if (_PREDZASOBENI_MinimalniHodnotaBezDPH == value) return; _PREDZASOBENI_MinimalniHodnotaBezDPH = value; OnPropertyChanged(); } }

        ObservableCollection<VM_Predzasobeni_Termin> _PredzasobeniVariantyP1 = new ObservableCollection<VM_Predzasobeni_Termin>();
        /// <summary>Varianty splatnosti termínu 1 (od nejbližší)</summary>
        public ObservableCollection<VM_Predzasobeni_Termin> PredzasobeniVariantyP1 { get => _PredzasobeniVariantyP1; set { if (object.Equals(_PredzasobeniVariantyP1, value)) return; _PredzasobeniVariantyP1 = value; OnPropertyChanged(); } }

        ObservableCollection<VM_Predzasobeni_Termin> _PredzasobeniVariantyP2 = new ObservableCollection<VM_Predzasobeni_Termin>();
        /// <summary>Varianty splatnosti termínu 2 (od nejbližší)</summary>
        public ObservableCollection<VM_Predzasobeni_Termin> PredzasobeniVariantyP2 { get => _PredzasobeniVariantyP2; set { if (object.Equals(_PredzasobeniVariantyP2, value)) return; _PredzasobeniVariantyP2 = value; OnPropertyChanged(); } }

        VM_Predzasobeni_Termin _SelectedPredzasobeniTerminP1;
        /// <summary>Vybraná varianta termínu 1; její sleva určuje ceny po zaplacení (Price_P1_PoZapl)</summary>
        public VM_Predzasobeni_Termin SelectedPredzasobeniTerminP1 { get => _SelectedPredzasobeniTerminP1; set { if (object.Equals(_SelectedPredzasobeniTerminP1, value)) return; _SelectedPredzasobeniTerminP1 = value; OnPropertyChanged(); RecalcPredzasobeni(); ReCalcOrder(); } }

        VM_Predzasobeni_Termin _SelectedPredzasobeniTerminP2;
        /// <summary>Vybraná varianta termínu 2; její sleva určuje ceny po zaplacení (Price_P2_PoZapl)</summary>
        public VM_Predzasobeni_Termin SelectedPredzasobeniTerminP2 { get => _SelectedPredzasobeniTerminP2; set { if (object.Equals(_SelectedPredzasobeniTerminP2, value)) return; _SelectedPredzasobeniTerminP2 = value; OnPropertyChanged(); RecalcPredzasobeni(); ReCalcOrder(); } }

        /// <summary>
        /// Ceny předzásobení po zaplacení: cena termínu snížená o slevu (v %) vybrané varianty splatnosti.
        /// Oznámí i ceny, které závisí na TERMIN_SELECTED.
        /// </summary>
        public void RecalcPredzasobeni()
        {
            if (AllProducts == null)
            {
                return;
            }
            decimal slevaP1 = SelectedPredzasobeniTerminP1?.Sleva ?? 0;
            decimal slevaP2 = SelectedPredzasobeniTerminP2?.Sleva ?? 0;
            foreach (VM_eis_product k in AllProducts)
            {
                // Sleva is a percentage. A price of 200 with Sleva 5 gives 190.00. A price of
                // 99.99 with Sleva 3 gives 96.9903, rounded to 96.99. With no variant selected
                // there is no discount.
                k.Price_P1_PoZapl = Math.Round(k.Price_P1_NoDiscount * (100 - slevaP1) / 100, 2, MidpointRounding.AwayFromZero);
                k.Price_P2_PoZapl = Math.Round(k.Price_P2_NoDiscount * (100 - slevaP2) / 100, 2, MidpointRounding.AwayFromZero);
                // Raised for every product, because these prices depend on TERMIN_SELECTED and on
                // the new discounted prices.
                k.OnPropertyChanged(nameof(VM_eis_product.TotalPrice));
                k.OnPropertyChanged(nameof(VM_eis_product.TotalPriceDisc));
            }
        }

        #endregion

        #region LOKALNI OBJEDNAVKY

        ObservableCollection<eis_salesorder> _LocalOrders;
        /// <summary>Objednávky uložené v LocalSalesOrders za sloty (vytvořené, dosud nepřevzaté serverem); načtou se při prvním použití.</summary>
        public ObservableCollection<eis_salesorder> LocalOrders
        {
            get
            {
                ZkontrolujDB();
                if (_LocalOrders == null)
                {
                    using ApplicationDBContext db = new ApplicationDBContext();
                    // Loaded once per database. An order saved later must also be added to this
                    // collection, as UlozLokalniObjednavku does.
                    _LocalOrders = new ObservableCollection<eis_salesorder>(db.LocalSalesOrders.Where(x => x.LocalId > ciPocetSlotu).ToList());
                }
                return _LocalOrders;
            }
            set { if (object.Equals(_LocalOrders, value)) return; _LocalOrders = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Z vybraného slotu vytvoří novou lokální objednávku k odeslání (položky, termín, platba, doprava, poznámka,
        /// dodací adresa, součty) a slot vyprázdní. Volající slot poté znovu aktivuje (_SetActive) a spustí odesílání.
        /// </summary>
        public void CreateNewOrderFromSelectedAndCleanUp()
        {
            // Built from the current totals and fields before the slot is cleared below.
            eis_salesorder order = new eis_salesorder
            {
                Payment = OrderPayment,
                Delivery = OrderDelivery,
                Note = OrderNote,
                NoteInt = GetOrderNoteJSON(out _),
                TotalAmount = OrderSumWihoutVAT,
                TotalAmountVat = OrderSumTotal,
            };
            // Fills the order's lines from the NoteInt just written.
            order.LoadDataFromJSON();
            NastavAdresu(order);
            UlozLokalniObjednavku(order);

            eis_salesorder slot = selected_Order;
            // The slot is emptied in the database, not only in memory.
            slot.NoteInt = JsonConvert.SerializeObject(new LocalOrderNoteInt());
            slot.LocalLines = new Dictionary<string, int>();
            slot.Note = null;
            // With a newer Edited, a received copy with an older Edited no longer overwrites the
            // empty slot (Apply_SharedOrders). The new GUID_ConfirmUpload and UploadOrder queue
            // the empty slot for sharing.
            slot.DateTime_Edited = DateTime.UtcNow;
            slot.GUID_ConfirmUpload = Guid.NewGuid();
            slot.UploadOrder = true;
            using (ApplicationDBContext db = new ApplicationDBContext())
            {
                db.LocalSalesOrders.Update(slot);
                db.SaveChanges();
            }
            // The slot was already saved here, so the timer has nothing left to save for it.
            SaveOrderNeeded = false;
            StartTimerForSharedOrders(false);
            DI.DI.VM_ORS.FillOrders();
        }

        /// <summary>
        /// Uloží objednávku odměn (dárků) z VM_APP_Rewards.OrderedItems jako lokální objednávku k odeslání;
        /// položky jsou EXTID odměny → počet kusů.
        /// </summary>
        public void saveOrderReward(eis_salesorder order)
        {
            // Each entry in OrderedItems is one piece: three entries with the same EXTID_Product
            // give a quantity of 3.
            Dictionary<string, int> items = DI.DI.VM_APP_REWARDS_INSTANCE.OrderedItems.GroupBy(x => x.EXTID_Product).ToDictionary(g => g.Key, g => g.Count());
            order.NoteInt = JsonConvert.SerializeObject(new LocalOrderNoteInt { LocalOrder = items });
            order.LocalLines = items;
            NastavAdresu(order);
            UlozLokalniObjednavku(order);
        }

        /// <summary>Dodací adresa (vybraná) a sklad zákazníka do hlavičky objednávky</summary>
        void NastavAdresu(eis_salesorder order)
        {
            // Without a selected address only the warehouse is set. Name and address fields keep
            // whatever the order already had.
            if (OrderDeliveryAdressSelected is Nastaveni.DodaciAdresa adresa)
            {
                order.ExtId_DeliveryAddress = adresa.adrExtIdCust;
                order.Name = adresa.nazev;
                order.Street = adresa.ulice;
                order.City = adresa.mesto;
                order.Zipcode = adresa.psc;
            }
            order.ExtId_Warehouse = getWarehouse_EXTID(Warehouse_ID);
        }

        /// <summary>
        /// Nová lokální objednávka: číslo (VoucherNr, do přidělení serverem GUID), datum, stav Saved; uloží ji
        /// do LocalSalesOrders (LocalId za sloty) a přidá do LocalOrders.
        /// </summary>
        void UlozLokalniObjednavku(eis_salesorder order)
        {
            // Makes sure slot rows 1..9 exist before this order is inserted.
            Slot(WorkOrder.Order_A);
            ObservableCollection<eis_salesorder> lokalni = LocalOrders; // načte uložené dřív, než tato přibude do úložiště
            order.VoucherNr = Guid.NewGuid().ToString();
            // DateCreated is local time, while DateTime_Edited is UTC.
            order.DateCreated = DateTime.Now;
            order.DateTime_Edited = DateTime.UtcNow;
            order.Status = SalesOrderStatus.Saved;
            using (ApplicationDBContext db = new ApplicationDBContext())
            {
                db.LocalSalesOrders.Add(order);
                db.SaveChanges();
            }
            // Because LocalOrders was loaded before the insert, this order is listed only once.
            lokalni.Add(order);
        }

        #endregion

        #region ODESILANI

        /// <summary>Velikost části zprávy pro HUB (SignalR má výchozí limit zprávy 32 kB, byte[] jde v base64)</summary>
        const int ciVelikostCasti = 16 * 1024;
        /// <summary>
        /// Waiting orders are resent every 30 s. Shared slots are sent every 5 s.
        /// </summary>
        const int ciSendingOrders_ms = 30000;
        const int ciSharedOrders_ms = 5000;

        System.Threading.Timer _TIMER_SendingOrders;
        System.Threading.Timer _TIMER_SharedOrders;
        bool _bSharedOrdersBezi;

        /// <summary>
        /// Zastavený opakovaný časovač (spustí se Change). Tik běží ve vlákně, které časovač založilo, má-li SynchronizationContext
        /// (vlákno UI), jinak ve vlákně časovače; tik nesmí vyhodit výjimku.
        /// </summary>
        static System.Threading.Timer NovyCasovac(Action tik)
        {
            // Captured when the timer is created, so a timer first created on the UI thread ticks
            // on the UI thread for its whole life.
            SynchronizationContext kontext = SynchronizationContext.Current;
            return new System.Threading.Timer(_ =>
            {
                // Post is asynchronous: the tick is queued on the context and the timer callback
                // returns at once.
                if (kontext != null)
                    kontext.Post(x => tik(), null);
                else
                    tik();
            }, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// JSON objednávky pro HUB jen s daty: vlastnosti typů UI (System.Windows.*: příkazy, pohled Lines) se vynechají.
        /// </summary>
        class BezVlastnostiUI : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                Newtonsoft.Json.Serialization.JsonProperty property = base.CreateProperty(member, memberSerialization);
                // The |= keeps properties that were already ignored, for example by [JsonIgnore].
                // A null type or namespace counts as not UI.
                property.Ignored |= property.PropertyType?.Namespace?.StartsWith("System.Windows") == true;
                return property;
            }
        }

        /// <summary>
        /// A single shared resolver, so its contract cache is reused for every order.
        /// </summary>
        static readonly JsonSerializerSettings csJsonObjednavky = new JsonSerializerSettings { ContractResolver = new BezVlastnostiUI() };

        /// <summary>
        /// Objednávka pro HUB (CLIENT__FOR_HUB__SendOrderBinary): gzip(JSON eis_salesorder) po částech s MD5 celé zprávy.
        /// </summary>
        static void PosliObjednavkuPoCastech(eis_salesorder order, Action<int, bool, byte[], string> posli)
        {
            // The JSON is compressed before splitting, so the parts and the MD5 refer to the gzip
            // bytes.
            PosliPoCastech(PRITENIX.U.Zip(JsonConvert.SerializeObject(order, csJsonObjednavky)), posli);
        }

        /// <summary>
        /// Rozdělí zprávu na části 0..N-1 (poslední s příznakem Last) a každou předá k odeslání s MD5 celé zprávy.
        /// </summary>
        static void PosliPoCastech(byte[] data, Action<int, bool, byte[], string> posli)
        {
            // The MD5 covers the whole message and goes with every part, so the receiver can check
            // the reassembled data.
            string sMD5 = PRITENIX.U.ByteArrayToMD5(data);
            // Ceiling division with at least one part: 40000 bytes give parts of 16384, 16384 and
            // 7232 bytes. An empty message still goes as one empty last part. A 16384-byte part
            // becomes 21848 base64 characters.
            int pocet = Math.Max(1, (data.Length + ciVelikostCasti - 1) / ciVelikostCasti);
            for (int part = 0; part < pocet; part++)
            {
                byte[] cast = data.AsSpan(part * ciVelikostCasti, Math.Min(ciVelikostCasti, data.Length - part * ciVelikostCasti)).ToArray();
                posli(part, part == pocet - 1, cast, sMD5);
            }
        }

        /// <summary>
        /// Spustí časovač, který posílá HUBu lokální objednávky čekající na převzetí (Saved, Send), dokud nějaké jsou.
        /// bNow: poslat hned (nová objednávka), jinak až po intervalu.
        /// </summary>
        public void StartTimerForSendingOrders(bool bNow)
        {
            // Every call restarts the 30 s period, so the next regular tick comes 30 s after the
            // latest call.
            _TIMER_SendingOrders ??= NovyCasovac(SendWaitingOrders);
            _TIMER_SendingOrders.Change(ciSendingOrders_ms, ciSendingOrders_ms);
            if (bNow)
            {
                // Sends at once on the caller's thread, in addition to the timer.
                SendWaitingOrders();
            }
        }

        /// <summary>
        /// Pošle každou čekající objednávku jako gzip(JSON eis_salesorder) po částech (CLIENT__FOR_HUB__SendOrderBinary,
        /// OrderID = LocalId); stav Send čeká na potvrzení HUBu (SetOrderOnHubState → TRANSPORT_HUB_OK).
        /// </summary>
        void SendWaitingOrders()
        {
            List<eis_salesorder> cekajici;
            // Reading LocalOrders may load from the database. On failure the timer keeps running
            // and retries at the next tick.
            try
            {
                cekajici = LocalOrders.Where(x => x.Status == SalesOrderStatus.Saved || x.Status == SalesOrderStatus.Send).ToList();
            }
            catch (Exception e)
            {
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Message = "Odeslání objednávek: " + e.Message });
                return;
            }
            if (cekajici.Count == 0)
            {
                // The timer is stopped while nothing waits. StartTimerForSendingOrders starts it
                // again.
                _TIMER_SendingOrders?.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }
            foreach (eis_salesorder order in cekajici)
            {
                try
                {
                    // Uses the same lock as ZmenOdeslanouObjednavku, so a state reported by the
                    // HUB and this step do not overwrite each other.
                    lock (_lockFor_LocalOrders)
                    {
                        // Send is saved before sending. An order stays in Send and is resent on
                        // every tick until the HUB confirms it.
                        if (order.Status == SalesOrderStatus.Saved)
                        {
                            order.Status = SalesOrderStatus.Send;
                            using ApplicationDBContext db = new ApplicationDBContext();
                            db.LocalSalesOrders.Update(order);
                            db.SaveChanges();
                        }
                    }
                    // Refreshes the lines from NoteInt before serializing. A NoteInt shorter than
                    // two characters is not read.
                    if (order.NoteInt?.Length >= 2)
                    {
                        order.LoadDataFromJSON();
                    }
                    order.lastSendTry = DateTime.Now;
                    Guid guid = SecurityNew.GetActiveGuid();
                    // LocalId as text is the OrderID the HUB reports back. ZmenOdeslanouObjednavku
                    // parses it back into a number.
                    string sOrderID = order.LocalId.ToString();
                    PosliObjednavkuPoCastech(order, (part, last, cast, md5) => EvraDor.HUB.HUB.APP_HUB.CLIENT__FOR_HUB__SendOrderBinary(guid, sOrderID, part, last, cast, md5));
                }
                catch (Exception e)
                {
                    // A failure is logged per order, so the remaining orders are still sent.
                    PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Message = "Odeslání objednávky " + order.LocalId + ": " + e.Message });
                }
            }
        }

        /// <summary>
        /// Spustí časovač sdílení slotů: uloží změněný vybraný slot (SaveOrderNeeded) a sloty s UploadOrder pošle HUBu,
        /// dokud je HUB nepotvrdí (eis_salesorder.SharedOrder_Ok). bNow: hned, jinak po intervalu (změny se sejdou).
        /// </summary>
        public void StartTimerForSharedOrders(bool bNow)
        {
            _TIMER_SharedOrders ??= NovyCasovac(SendSharedOrders);
            // Unlike the sending timer, a running timer is not restarted, so frequent calls cannot
            // keep pushing its tick back.
            if (!_bSharedOrdersBezi)
            {
                _bSharedOrdersBezi = true;
                _TIMER_SharedOrders.Change(ciSharedOrders_ms, ciSharedOrders_ms);
            }
            if (bNow)
            {
                SendSharedOrders();
            }
        }

        /// <summary>
        /// Pošle sloty s UploadOrder jako gzip(JSON Transport_SHARED_ORDER) po částech (CLIENT__FOR_HUB__SendBinaryData,
        /// BINARYDATA__CLI_TO_HUB.SharedOrder); DataID je JSON Transport_SHARED_ORDER_DATAID s GUID_ConfirmUpload slotu.
        /// </summary>
        void SendSharedOrders()
        {
            try
            {
                // Uses the field, so no slot is created or selected just for this check. The
                // selected slot is saved before the UploadOrder check below reads it.
                if (SaveOrderNeeded && _selected_Order != null)
                {
                    _selected_Order.SaveTempOrder();
                    SaveOrderNeeded = false;
                }
                // Every WorkOrder value is enumerated, so each one must be a valid slot index.
                List<WorkOrder> kOdeslani = Enum.GetValues<WorkOrder>().Where(wo => Slot(wo).UploadOrder).ToList();
                if (kOdeslani.Count == 0)
                {
                    // The flag is cleared together with stopping, so the next
                    // StartTimerForSharedOrders starts the timer again.
                    _bSharedOrdersBezi = false;
                    _TIMER_SharedOrders?.Change(Timeout.Infinite, Timeout.Infinite);
                    return;
                }
                Guid guid = SecurityNew.GetActiveGuid();
                foreach (WorkOrder wo in kOdeslani)
                {
                    eis_salesorder slot = Slot(wo);
                    Transport_SHARED_ORDER shared = new Transport_SHARED_ORDER
                    {
                        GUID_Static = SecurityNew.StaticGuid,
                        OrderType = wo,
                        Name = slot.Name,
                        Note = slot.Note,
                        Payment = slot.Payment,
                        Delivery = slot.Delivery,
                        ExtId_DeliveryAddress = slot.ExtId_DeliveryAddress,
                        Items = slot.getItems(),
                        Edited = slot.DateTime_Edited,
                    };
                    // The DataID carries the slot's GUID_ConfirmUpload and Edited, which identify
                    // this version of the slot.
                    string sDataID = Transport_SHARED_ORDER_DATAID.GetDataID(new Transport_SHARED_ORDER_DATAID
                    {
                        USERCODE = USERCODE,
                        OrderType = wo,
                        DataGuid = slot.GUID_ConfirmUpload,
                        Edited = slot.DateTime_Edited,
                    });
                    byte[] data = PRITENIX.U.Zip(JsonConvert.SerializeObject(shared));
                    // Sending does not clear UploadOrder here. A slot is sent again on every tick
                    // while the flag stays set.
                    PosliPoCastech(data, (part, last, cast, md5) => EvraDor.HUB.HUB.APP_HUB.CLIENT__FOR_HUB__SendBinaryData(guid, sDataID, part, last, cast, md5, BINARYDATA__CLI_TO_HUB.SharedOrder));
                }
            }
            catch (Exception e)
            {
                // A failure ends only this tick. The timer keeps running.
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Message = "Sdílené objednávky: " + e.Message });
            }
        }

        #endregion

        #region DOVYKRYTI

        /// <summary>
        /// Řádky, o jejichž dovykrytí klient požádal HUB (EXTID_PolozkaObjednavkyPrijateID → řádek), do potvrzení (SetOrderDovykryt_OK).
        /// </summary>
        public ConcurrentDictionary<string, eis_salesorderline> Dovykryt_Cekajici { get; } = new ConcurrentDictionary<string, eis_salesorderline>();

        /// <summary>Zapamatuje řádek, o jehož dovykrytí se právě žádá HUB (ID = EXTID_PolozkaObjednavkyPrijateID).</summary>
        public void PrepareDovykryt(string ID, eis_salesorderline line)
        {
            // A repeated request for the same ID keeps only the latest line.
            Dovykryt_Cekajici[ID] = line;
        }

        #endregion
    }
}
