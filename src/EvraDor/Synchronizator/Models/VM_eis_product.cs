/*
 * Represents one catalogue product as a bindable view-model: its record fields, the ordered
 * quantity with price, discount and points totals, stock-zone texts, month-of-use and category bit
 * flags, and a 12-row prediction table read relative to the current month. Setters raise
 * PropertyChanged only on a real change, and several also notify the derived properties that
 * depend on them. The quantity commands go through ChangeOrderQtyByUser, which marks the selected
 * order in DI.DI.VM_APP for upload, and then ask VM_APP to recalculate the order. Stock texts and
 * stock bits change only when SetWarehouseString and NASTAVPRIZNAKY_NEDOSTUPNY_A_SKLADEM are
 * called after the zone and bounds are set.
 */
using EvraDor.DI;
using EvraDor.E;
using EvraDor.G;
using U = EvraDor.G.U;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using LandaTor_Dalteto.G;
using OS_LandaTor_Dalteto.G;
using PRITENIX;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvraDor.Synchronizator.Models
{

    /// <summary>
    /// Every change of the ordered quantity passes through the private OrderQty setter. That setter
    /// alone updates the basket bit and notifies the four total properties, so code outside this
    /// class must use ChangeOrderQtyByUser or ChangeOrderQty.
    /// </summary>
    public class VM_eis_product : VM_base
    {
        /// <summary>
        /// The four quantity commands and RemoveRowCommand are created in the constructor. Their
        /// setters store a replacement command and notify only when Equals reports a different
        /// object.
        /// </summary>
        public ICommand AddOne
        {
            get { return _AddOne; }
            set
            {
                if (Equals(_AddOne, value))
                {
                    return;
                }

                _AddOne = value;
                OnPropertyChanged();
            }
        }
        public ICommand RemoveOne
        {
            get { return _RemoveOne; }
            set
            {
                if (Equals(_RemoveOne, value))
                {
                    return;
                }

                _RemoveOne = value;
                OnPropertyChanged();
            }
        }
        public ICommand AddPackage
        {
            get { return _AddPackage; }
            set
            {
                if (Equals(_AddPackage, value))
                {
                    return;
                }

                _AddPackage = value;
                OnPropertyChanged();
            }
        }
        public ICommand RemovePackage
        {
            get { return _RemovePackage; }
            set
            {
                if (Equals(_RemovePackage, value))
                {
                    return;
                }

                _RemovePackage = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Binds each command to its handler once per instance, so every product row carries its
        /// own commands, and those commands act on that row's own OrderQty and Package.
        /// </summary>
        public VM_eis_product()
        {
            AddOne = new RelayCommand(async () => await _AddOneCommand());
            AddPackage = new RelayCommand(async () => await _AddPackageCommand());
            RemoveOne = new RelayCommand(async () => await _RemoveOneCommand());
            RemovePackage = new RelayCommand(async () => await _RemovePackageCommand());
            RemoveRowCommand = new RelayCommand(async () => await _RemoveRowCommand());
        }
        /// <summary>
        /// Cache for the two gallery image paths. string.Empty means not yet fetched, so the
        /// Gallery getters ask VM_APP on the next read. Changing ABO_KmenovaKartaID resets both
        /// paths to empty.
        /// </summary>
        private string gallery1ImagePath = string.Empty;
        private string gallery2ImagePath = string.Empty;
        /// <summary>
        /// Texts shown in WarehouseZoneText for the unknow and Zero stock zones. Every other zone
        /// shows one of the numeric bounds instead.
        /// </summary>
        private const string csDefaultUnknowWareehouseState = "?";
        private const string csDefaultZeroWarehouseState = "0";

        private ICommand _AddOne;
        private ICommand _AddPackage;
        private ICommand _RemoveOne;
        private ICommand _RemovePackage;
        private ICommand _RemoveRow;
        private bool _AddingIsRunning = false;
        private string _ImagePath;
        private int _LandatorWebID;
        /// <summary>
        /// Zero means no linked record. The description getters ask VM_APP for a text only when
        /// ABO_PripravekID is above zero, and return an empty string otherwise.
        /// </summary>
        private int _ABO_PripravekID = 0;
        private int _ABO_KmenovaKartaID = 0;
        /// <summary>
        /// Season counters shown together by SezonaPocty. Both start at zero, which makes
        /// SezonaPoctyExists false.
        /// </summary>
        private int _AktualniSezona = 0;
        private int _MinulaSezona = 0;
        private bool _DopravaZdarma = true;
        private bool _isProdejeTabulkaActive = false;
        private int _eis_productid;
        /// <summary>
        /// Per-product flag bits sized by C.FilterBitArraySize. A range starting at
        /// U.UseFlagStartingIndex holds twelve month-of-use bits. Other indexes hold the basket,
        /// in-stock and shortage bits written by the Mark methods.
        /// </summary>
        private BitArray _ProductFilterFlags = new BitArray(C.FilterBitArraySize);
        /// <summary>
        /// Category bits sized by C.CategoryBitArraySize. This is a public field, so replacing or
        /// editing it raises no notification, and isSaleOut reads it only at the moment it is
        /// asked.
        /// </summary>
        public BitArray ProductCategoriesFlags = new BitArray(C.CategoryBitArraySize);

        /// <summary>
        /// Package size the package commands use for rounding. It starts at 1, so a row without a
        /// set package steps by single units.
        /// </summary>
        private int _Package = 1;

        //Dostupnost info
        private int _WarehouseQtyMin = -1;
        /// <summary>
        /// Both stock bounds start at -1 before any stock data is assigned. They are formatted into
        /// text only when the zone is neither unknow nor Zero.
        /// </summary>
        private int _WarehouseQtyMax = -1;
        private string _WarehouseInfoText = "";

        /// <summary>
        /// Starts as the unknow text, to match the initial unknow zone. It is recomputed only by
        /// SetWarehouseString.
        /// </summary>
        private string _WarehouseZoneText = csDefaultUnknowWareehouseState;

        /// <summary>
        /// Starts at unknow, which SetWarehouseString shows as the unknown text and
        /// NASTAVPRIZNAKY_NEDOSTUPNY_A_SKLADEM treats as in stock.
        /// </summary>
        private QuantityZone _WarehouseQtyZone = QuantityZone.unknow;
        /// <summary>
        /// Each USE_ month property reads one bit through getMonthUse, with month 1 at
        /// U.UseFlagStartingIndex. They have no setters and are refreshed by the notifications
        /// raised when ProductFilterFlags is replaced.
        /// </summary>
        public bool USE_01_Leden
        {
            get { return getMonthUse(1); }
        }
        public bool USE_02_Unor
        {
            get { return getMonthUse(2); }
        }
        public bool USE_03_Brezen
        {
            get { return getMonthUse(3); }
        }
        public bool USE_04_Duben
        {
            get { return getMonthUse(4); }
        }
        public bool USE_05_Kveten
        {
            get { return getMonthUse(5); }
        }
        public bool USE_06_Cerven
        {
            get { return getMonthUse(6); }
        }
        public bool USE_07_Cervenec
        {
            get { return getMonthUse(7); }
        }
        public bool USE_08_Srpen
        {
            get { return getMonthUse(8); }
        }
        /// <summary>
        /// Formats the stock zone into WarehouseZoneText: fixed texts for unknow and Zero, the
        /// minimum bound for Max, and the maximum bound for every other zone. Call it after
        /// WarehouseQtyZone and both bounds are set, since their setters do not refresh the text.
        /// </summary>
        public void SetWarehouseString()
        {
            if (WarehouseQtyZone == QuantityZone.unknow)
            {
                WarehouseZoneText = csDefaultUnknowWareehouseState;
                return;
            }
            if (WarehouseQtyZone == QuantityZone.Zero)
            {
                WarehouseZoneText = csDefaultZeroWarehouseState;
                return;
            }
            if (WarehouseQtyZone == QuantityZone.Max)
            {
                // In the Max zone the lower bound is shown; for example, WarehouseQtyMin 50 gives
                // the text "50".
                WarehouseZoneText = WarehouseQtyMin.ToString();
                return;
            }
            // Any other zone, such as LVL1, LVL2 or LVL3Plus, shows the upper bound; for example,
            // WarehouseQtyMax 10 gives "10".
            WarehouseZoneText = WarehouseQtyMax.ToString();
        }
        /// <summary>
        /// Builds a short stock note against the ordered quantity. It returns "=?" or "=0" for
        /// unknow and Zero. Otherwise it returns a bound prefixed by &gt; or &lt;, but only when
        /// OrderQty exceeds WarehouseQtyMin, and an empty string when the order does not exceed it.
        /// </summary>
        public string getWarehouseStringForSkladNula()
        {
            if (WarehouseQtyZone == QuantityZone.unknow)
            {
                return "=?";
            }
            if (WarehouseQtyZone == QuantityZone.Zero)
            {
                return "=0";
            }
            if (WarehouseQtyZone == QuantityZone.Max)
            {
                // Example: Max zone, WarehouseQtyMin 50, OrderQty 60 gives ">50"; OrderQty 40
                // gives an empty string.
                if (OrderQty > WarehouseQtyMin)
                    return ">" + WarehouseQtyMin.ToString();
                else return "";
            }


            // The remaining zones still compare against the minimum but print the maximum.
            // Example: WarehouseQtyMin 5, WarehouseQtyMax 10 and OrderQty 8 give "<10"; OrderQty 5
            // gives an empty string.
            if (OrderQty > WarehouseQtyMin)
                return "<" + WarehouseQtyMax.ToString();
            else return "";
        }
        public bool USE_09_Zari
        {
            get { return getMonthUse(9); }
        }
        public bool USE_10_Rijen
        {
            get { return getMonthUse(10); }
        }
        public bool USE_11_Listopad
        {
            get { return getMonthUse(11); }
        }
        public bool USE_12_Prosinec
        {
            get { return getMonthUse(12); }
        }
        /// <summary>
        /// True when any one of the twelve month bits is set. All twelve clear gives false.
        /// </summary>
        public bool USE_ANY
        {
            get { return getAnyUse(); }
        }
        /// <summary>
        /// Shows the previous season first; for example, MinulaSezona 4 and AktualniSezona 7 give
        /// "4 / 7".
        /// </summary>
        public string SezonaPocty
        {
            get { return MinulaSezona.ToString() + " / " + AktualniSezona.ToString(); }
        }
        /// <summary>
        /// False only when neither season count is above zero; for example, 0 and 0 give false,
        /// while 0 and 3 give true.
        /// </summary>
        public bool SezonaPoctyExists
        {
            get { return (AktualniSezona > 0 || MinulaSezona > 0); }
        }
        /// <summary>
        /// Reads the category bit whose index VM_APP supplies as CategoryVyprodejBit. It raises no
        /// notification of its own, so a bound view rereads it only when something else makes the
        /// binding ask again.
        /// </summary>
        public bool isSaleOut
        {
            get
            {
                return ProductCategoriesFlags[EvraDor.DI.DI.VM_APP.CategoryVyprodejBit];
            }
        }
        /// <summary>
        /// Changing the linked id notifies the four description properties, because their texts are
        /// looked up from VM_APP by this id on every read.
        /// </summary>
        public int ABO_PripravekID
        {
            get { return _ABO_PripravekID; }
            set
            {
                if (_ABO_PripravekID == value)
                {
                    return;
                }

                _ABO_PripravekID = value;
                OnPropertyChanged(nameof(getDescription_UcinnaLatka));
                OnPropertyChanged(nameof(isDescription_UcinnaLatka_Available));
                OnPropertyChanged(nameof(isDescription_PopisPouziti_Available));
                OnPropertyChanged(nameof(getDescription_PopisPouziti));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// A new id clears both cached gallery paths and notifies them, so the next read of each
        /// gallery property fetches the paths for the new id.
        /// </summary>
        public int ABO_KmenovaKartaID
        {
            get { return _ABO_KmenovaKartaID; }
            set
            {
                if (_ABO_KmenovaKartaID == value)
                {
                    return;
                }

                _ABO_KmenovaKartaID = value;
                gallery1ImagePath = string.Empty;
                gallery2ImagePath = string.Empty;
                OnPropertyChanged(nameof(Gallery1ImagePath));
                OnPropertyChanged(nameof(Gallery2ImagePath));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Both season setters notify SezonaPocty and SezonaPoctyExists, which are computed from
        /// the two counters on every read.
        /// </summary>
        public int AktualniSezona
        {
            get { return _AktualniSezona; }
            set
            {
                if (_AktualniSezona == value)
                {
                    return;
                }

                _AktualniSezona = value;
                OnPropertyChanged(nameof(SezonaPocty));
                OnPropertyChanged(nameof(SezonaPoctyExists));
                OnPropertyChanged();
            }
        }
        public int MinulaSezona
        {
            get { return _MinulaSezona; }
            set
            {
                if (_MinulaSezona == value)
                {
                    return;
                }

                _MinulaSezona = value;
                OnPropertyChanged(nameof(SezonaPocty));
                OnPropertyChanged(nameof(SezonaPoctyExists));
                OnPropertyChanged();
            }
        }
        public bool DopravaZdarma
        {
            get { return _DopravaZdarma; }
            set
            {
                if (_DopravaZdarma == value)
                {
                    return;
                }

                _DopravaZdarma = value;
                OnPropertyChanged();
            }
        }
        public bool isProdejeTabulkaActive
        {
            get { return _isProdejeTabulkaActive; }
            set
            {
                if (_isProdejeTabulkaActive == value)
                {
                    return;
                }

                _isProdejeTabulkaActive = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Reads the month bit for the current local month taken from DateTime.Now; in March, for
        /// example, it returns the same value as USE_03_Brezen. The result can change at a month
        /// boundary without any notification.
        /// </summary>
        public bool USE_IsMainSeason
        {
            get { return getMonthUse(DateTime.Now.Month); }
        }
        /// <summary>
        /// ORs the twelve consecutive month bits from U.UseFlagStartingIndex through
        /// U.UseFlagStartingIndex + 11, the same range that getMonthUse and getUseIkonList read.
        /// </summary>
        bool getAnyUse()
        {
            return
                ProductFilterFlags[U.UseFlagStartingIndex] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 1] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 2] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 3] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 4] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 5] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 6] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 7] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 8] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 9] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 10] ||
                ProductFilterFlags[U.UseFlagStartingIndex + 11]
                ;
        }
        /// <summary>
        /// Maps a month number from 1 to 12 to its bit at index U.UseFlagStartingIndex - 1 + i, so
        /// month 1 is the first bit of the range and month 12 the last. An index that falls outside
        /// the BitArray throws ArgumentOutOfRangeException.
        /// </summary>
        bool getMonthUse(int i)
        {
            return ProductFilterFlags[U.UseFlagStartingIndex - 1 + i];
        }
        /// <summary>
        /// Lowers the quantity to the next lower multiple of Package, or to zero when the quantity
        /// is no more than one package. At zero nothing changes.
        /// </summary>
        public async System.Threading.Tasks.Task _RemovePackageCommand()
        {
            if (OrderQty > 0)
            {
                if (OrderQty > Package)
                {
                    // OrderQty - 1 - (OrderQty - 1) % Package steps down to the multiple strictly
                    // below the current quantity. With Package 5: 7 becomes 5, 10 becomes 5, 6
                    // becomes 5 and 11 becomes 10.
                    ChangeOrderQtyByUser(OrderQty - 1 - (OrderQty - 1) % Package);
                }
                else
                {
                    // Quantities from 1 up to Package drop straight to zero; for example, 3 with
                    // Package 5 becomes 0.
                    ChangeOrderQtyByUser(0);
                }
                // Recalculation runs only when the quantity was above zero, and only after the new
                // quantity is stored.
                DI.DI.VM_APP.ReCalcOrder();
            }
            System.Threading.Thread.Sleep(1);
        }
        /// <summary>
        /// Replaces the prediction table reference. The Row methods read rows 0 to 11 and columns 0
        /// to 2, so the array needs at least that size. No property change is raised here.
        /// </summary>
        public void setPredictions(int[,] data)
        {
            predictions = data;
        }
        /// <summary>
        /// Key the delayed basket timer uses to find this product again in VM_APP.AllProducts.
        /// </summary>
        public int eis_productid
        {
            get { return _eis_productid; }
            set
            {
                if (_eis_productid == value)
                {
                    return;
                }

                _eis_productid = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Replacing the BitArray notifies every property computed from it: the month properties,
        /// USE_ANY, USE_IsMainSeason and both icon lists.
        /// </summary>
        public BitArray ProductFilterFlags
        {
            get { return _ProductFilterFlags; }
            set
            {
                // BitArray does not override Equals, so this compares references. Assigning the
                // same instance after editing its bits raises nothing; only a new instance
                // triggers the notifications.
                if (Equals(_ProductFilterFlags, value))
                {
                    return;
                }

                // The notifications are raised after the new array is stored, so handlers that
                // read the computed properties see the new bits.
                _ProductFilterFlags = value;
                OnPropertyChanged(nameof(USE_01_Leden));
                OnPropertyChanged(nameof(USE_02_Unor));
                OnPropertyChanged(nameof(USE_03_Brezen));
                OnPropertyChanged(nameof(USE_04_Duben));
                OnPropertyChanged(nameof(USE_05_Kveten));
                OnPropertyChanged(nameof(USE_06_Cerven));
                OnPropertyChanged(nameof(USE_07_Cervenec));
                OnPropertyChanged(nameof(USE_08_Srpen));
                OnPropertyChanged(nameof(USE_09_Zari));
                OnPropertyChanged(nameof(USE_10_Rijen));
                OnPropertyChanged(nameof(USE_11_Listopad));
                OnPropertyChanged(nameof(USE_12_Prosinec));
                OnPropertyChanged(nameof(USE_ANY));
                OnPropertyChanged(nameof(USE_IsMainSeason));
                OnPropertyChanged(nameof(VM_IconList_ProductIconsColumn));
                OnPropertyChanged(nameof(VM_IconList_MonthsUsed));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Computed on every read. DescriptionID notifies it by name when the id changes.
        /// </summary>
        public string getDescription { get { return GetDescription(); } }

        /// <summary>
        /// Uses the VM_APP text when DescriptionID is positive, and otherwise falls back to
        /// GU.LoremIpsum with fixed arguments.
        /// </summary>
        private string GetDescription()
        {
            if (DescriptionID > 0)
                return DI.DI.VM_APP.GetDescriptionID(DescriptionID);
            return GU.LoremIpsum(10, 50, 2, 5, 2);
        }
        public string getDescription_UcinnaLatka { get { return GetDescription_UcinnaLatka(); } }

        /// <summary>
        /// Returns an empty string when no ABO_PripravekID is linked; the Available flag below
        /// tests the length of this result.
        /// </summary>
        private string GetDescription_UcinnaLatka()
        {
            if (ABO_PripravekID > 0)
                return DI.DI.VM_APP.getDescriptionUcinneLatky(ABO_PripravekID);
            return "";
        }
        /// <summary>
        /// Both Available flags repeat the lookup and test for a non-empty text, so each read asks
        /// VM_APP once more.
        /// </summary>
        public bool isDescription_UcinnaLatka_Available { get { return GetDescription_UcinnaLatka().Length > 0; } }
        public bool isDescription_PopisPouziti_Available { get { return GetDescription_PopisPouziti().Length > 0; } }
        public string getDescription_PopisPouziti { get { return GetDescription_PopisPouziti(); } }

        private string GetDescription_PopisPouziti()
        {
            if (ABO_PripravekID > 0)
                return DI.DI.VM_APP.get_PopisPouzitiDesctiption(ABO_PripravekID);
            return "";
        }
        /// <summary>
        /// Both icon lists are built as new objects on every read.
        /// </summary>
        public VM_IconList VM_IconList_ProductIconsColumn { get { return getIkonList(); } }
        public VM_IconList VM_IconList_MonthsUsed { get { return getUseIkonList(); } }

        /// <summary>
        /// Passes ID_VatCode to VM_APP and returns the text it gives back.
        /// </summary>
        public string getEXTID_vatcode()
        {
            return DI.DI.VM_APP.getEXTID_vatcode(ID_VatCode);
        }
        /// <summary>
        /// Produces exactly twelve icons, one per month in month order. Each is picked from
        /// C.MonthUseToVMIcon by whether that month's bit is set, so unset months get an icon too.
        /// </summary>
        VM_IconList getUseIkonList()
        {
            VM_IconList tmpRet = new VM_IconList();
            tmpRet.Icons = new System.Collections.Generic.List<VM_IconList_Item>();
            for (int i = U.UseFlagStartingIndex; i < U.UseFlagStartingIndex + 12; i++)
            {
                tmpRet.Icons.Add(C.MonthUseToVMIcon[ProductFilterFlags[i]]);
            }
            return tmpRet;
        }

        /// <summary>
        /// Produces one icon for each set flag bit that has an entry in C.FilterBitToVMIcon, in
        /// ascending bit order. Set bits without an entry, and all clear bits, are left out.
        /// </summary>
        VM_IconList getIkonList()
        {
            VM_IconList tmpRet = new VM_IconList();
            tmpRet.Icons = new System.Collections.Generic.List<VM_IconList_Item>();

            for (int i = 0; i < C.FilterBitArraySize; i++)
            {
                if (!C.FilterBitToVMIcon.ContainsKey((FilterBits)i))
                    continue;
                if (ProductFilterFlags[i])
                    tmpRet.Icons.Add(C.FilterBitToVMIcon[(FilterBits)i]);
            }
            return tmpRet;
        }
        private string _ExtId;
        /// <summary>
        /// MaxLength is metadata for validators; the setter stores strings of any length. The
        /// comparison is ordinal, so a change in letter case alone counts as a change.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string ExtId
        {
            get { return _ExtId; }
            set
            {
                if (string.Equals(_ExtId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ExtId = value;
                OnPropertyChanged();
            }
        }
        private int _DescriptionID;
        /// <summary>
        /// Also notifies getDescription by its literal name, because that text is looked up from
        /// this id.
        /// </summary>
        public int DescriptionID {
            get => _DescriptionID;
            set {
                if (_DescriptionID == value) return;
                _DescriptionID = value;
                OnPropertyChanged("getDescription");
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Must stay above zero: the package commands use it as the divisor of %, which throws
        /// DivideByZeroException at zero.
        /// </summary>
        public int Package
        {
            get { return _Package; }
            set
            {
                if (_Package == value)
                {
                    return;
                }

                _Package = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Handles quantity changes made by the user. When the value differs, it flags VM_APP for
        /// saving, gives the selected order a new GUID_ConfirmUpload, marks the order for upload
        /// with a UTC edit time, calls StartTimerForSharedOrders(false), and then stores the
        /// quantity. An equal value changes nothing.
        /// </summary>
        public void ChangeOrderQtyByUser(int NewOrderQty)
        {
            if (NewOrderQty != OrderQty)
            {
                DI.DI.VM_APP.SaveOrderNeeded = true;
                // VM_APP.selected_Order must already be set before any user change, since its
                // members are written here.
                DI.DI.VM_APP.selected_Order.GUID_ConfirmUpload = Guid.NewGuid();
                DI.DI.VM_APP.selected_Order.UploadOrder = true;
                DI.DI.VM_APP.selected_Order.DateTime_Edited = DateTime.UtcNow;
                DI.DI.VM_APP.StartTimerForSharedOrders(false);
                OrderQty = NewOrderQty;
            }
        }
        /// <summary>
        /// Sets the quantity without touching VM_APP or the selected order. The basket bit and
        /// total notifications in the OrderQty setter still run.
        /// </summary>
        public void ChangeOrderQty(int NewOrderQty)
        {
            OrderQty = NewOrderQty;
        }
        /// <summary>
        /// When true, a drop to zero clears the basket bit after a delay instead of at once.
        /// </summary>
        private bool bUseRemoveBasketTimer;
        private int _OrderQty;
        /// <summary>
        /// Pending delayed basket clear. It is stopped and dropped when the quantity rises from
        /// zero before it fires.
        /// </summary>
        private DispatcherTimer basketRemoveTimer;

        /// <summary>
        /// The setter compares against the old _OrderQty before storing, so both transition checks
        /// see the previous value.
        /// </summary>
        public int OrderQty
        {
            get { return _OrderQty; }
            private set
            {
                if (_OrderQty == value)
                {
                    return;
                }
                // Zero to positive: any delayed clear is cancelled first and the basket bit is
                // then set, so re-adding the product within the delay keeps it marked.
                if (value > 0 && _OrderQty == 0)
                {
                    // increment qty when qty was = 0
                    if (bUseRemoveBasketTimer && !Equals(basketRemoveTimer, null))
                    {
                        basketRemoveTimer.Stop();
                        basketRemoveTimer = null;
                    }
                    MarkInBasketIfDiferent(true);
                }
                // Positive to zero: the basket bit is cleared now or, with the timer flag set,
                // later. Changes between two positive quantities skip both branches and leave the
                // bit as it is.
                if (value == 0 && _OrderQty > 0)
                {
                    //Zero qty
                    if (bUseRemoveBasketTimer)
                    {
                        basketRemoveTimer = new DispatcherTimer();
                        // TimeSpan(0, 0, 0, 0, 30000) is 30000 milliseconds, that is 30 seconds.
                        basketRemoveTimer.Interval = new TimeSpan(0, 0, 0, 0, 30000);
                        basketRemoveTimer.Tick += (sender, e) =>
                        {
                            // On each tick the product is looked up again in VM_APP.AllProducts by
                            // eis_productid. The bit is cleared only if that product's quantity is
                            // still zero.
                            var tmpProduct = EvraDor.DI.DI.VM_APP.AllProducts.Where(x => x.eis_productid == eis_productid).FirstOrDefault();
                            if (tmpProduct.OrderQty == 0)
                            {
                                tmpProduct.MarkInBasketIfDiferent(false);
                            }
                        };
                        basketRemoveTimer.Start();
                    }
                    else
                    {
                        MarkInBasketIfDiferent(false);
                    }
                    
                }
                // Stored only after the transition checks, which rely on _OrderQty still holding
                // the old value. All four totals are then notified, since each one multiplies by
                // OrderQty.
                _OrderQty = value;
                OnPropertyChanged(nameof(TotalPrice));
                OnPropertyChanged(nameof(TotalPriceNoDiscount));
                OnPropertyChanged(nameof(TotalPriceDisc));
                OnPropertyChanged(nameof(TotalPoints));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Sets the IsStoreAddedInFavorites bit, which this class uses as the in-basket mark, and
        /// writes only when the value differs. The write goes into the existing BitArray, so the
        /// ProductFilterFlags setter does not run and its notifications are not raised.
        /// </summary>
        public void MarkInBasketIfDiferent(bool SetState)
        {
            if (ProductFilterFlags[(int)E.FilterBits.IsStoreAddedInFavorites] != SetState)
                ProductFilterFlags[(int)E.FilterBits.IsStoreAddedInFavorites] = SetState;
        }
        /// <summary>
        /// Same in-place, write-if-different pattern for the Na_sklade bit; in this class it is
        /// called from NASTAVPRIZNAKY_NEDOSTUPNY_A_SKLADEM.
        /// </summary>
        public void MarkIsAvalableIfDiferent_private(bool SetState)
        {
            if (ProductFilterFlags[(int)E.FilterBits.Na_sklade] != SetState)
                ProductFilterFlags[(int)E.FilterBits.Na_sklade] = SetState;
        }
        /// <summary>
        /// Same in-place pattern for the Nedostatkove bit.
        /// </summary>
        public void MarkIsNedostatekIfDiferent_private(bool SetState)
        {
            if (ProductFilterFlags[(int)E.FilterBits.Nedostatkove] != SetState)
                ProductFilterFlags[(int)E.FilterBits.Nedostatkove] = SetState;
        }
        /// <summary>
        /// Derives two stock bits from WarehouseQtyZone. unknow, LVL2, LVL3Plus and Max set
        /// Na_sklade and clear Nedostatkove; Zero and LVL1 do the opposite. Call it after the zone
        /// is set, because the zone setter does not call it.
        /// </summary>
        public void NASTAVPRIZNAKY_NEDOSTUPNY_A_SKLADEM()
        {
            switch (WarehouseQtyZone)
            {
                case QuantityZone.unknow:
                case QuantityZone.LVL2:
                case QuantityZone.LVL3Plus:
                case QuantityZone.Max:
                    MarkIsAvalableIfDiferent_private(true);
                    break;
                case QuantityZone.Zero:
                case QuantityZone.LVL1:
                    MarkIsAvalableIfDiferent_private(false);
                    break;
                // A zone value not listed here leaves the bit as it was, because both switches end
                // in an empty default.
                default:
                    break;
            }
            switch (WarehouseQtyZone)
            {
                case QuantityZone.unknow:
                case QuantityZone.LVL2:
                case QuantityZone.LVL3Plus:
                case QuantityZone.Max:
                    MarkIsNedostatekIfDiferent_private(false);
                    break;
                case QuantityZone.Zero:
                case QuantityZone.LVL1:
                    MarkIsNedostatekIfDiferent_private(true);
                    break;
                default:
                    break;
            }
        }
        int _ID_VatCode;
        /// <summary>
        /// Unit prices: a standard price, a pre-discount price, and a NoDiscount and a PoZapl price
        /// for each of TERMIN1 and TERMIN2. The total properties choose among them by
        /// VM_APP.TERMIN_SELECTED.
        /// </summary>
        decimal _PriceNoDiscount;
        decimal _Price_P1_NoDiscount;
        decimal _Price_P2_NoDiscount;
        decimal _Price_P1_PoZapl;
        decimal _Price_P2_PoZapl;
        decimal _PriceDPC;
        decimal _Price;
        public int ID_VatCode
        {
            get { return _ID_VatCode; }
            set
            {
                if (_ID_VatCode == value)
                {
                    return;
                }

                _ID_VatCode = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Feeds both TotalPriceNoDiscount and the discount total, so it notifies both.
        /// </summary>
        public decimal PriceNoDiscount
        {
            get { return _PriceNoDiscount; }
            set
            {
                if (_PriceNoDiscount == value)
                {
                    return;
                }

                _PriceNoDiscount = value;
                OnPropertyChanged(nameof(TotalPriceNoDiscount));
                OnPropertyChanged(nameof(TotalPriceDisc));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Each TERMIN price notifies only the total that reads it: the NoDiscount prices feed
        /// TotalPrice, and the PoZapl prices feed TotalPriceDisc.
        /// </summary>
        public decimal Price_P1_NoDiscount
        {
            get { return _Price_P1_NoDiscount; }
            set
            {
                if (_Price_P1_NoDiscount == value)
                {
                    return;
                }

                _Price_P1_NoDiscount = value;
                OnPropertyChanged(nameof(TotalPrice));
                OnPropertyChanged();
            }
        }
        public decimal Price_P2_NoDiscount
        {
            get { return _Price_P2_NoDiscount; }
            set
            {
                if (_Price_P2_NoDiscount == value)
                {
                    return;
                }

                _Price_P2_NoDiscount = value;
                OnPropertyChanged(nameof(TotalPrice));
                OnPropertyChanged();
            }
        }
        public decimal Price_P1_PoZapl
        {
            get { return _Price_P1_PoZapl; }
            set
            {
                if (_Price_P1_PoZapl == value)
                {
                    return;
                }

                _Price_P1_PoZapl = value;
                OnPropertyChanged(nameof(TotalPriceDisc));
                OnPropertyChanged();
            }
        }
        public decimal Price_P2_PoZapl
        {
            get { return _Price_P2_PoZapl; }
            set
            {
                if (_Price_P2_PoZapl == value)
                {
                    return;
                }

                _Price_P2_PoZapl = value;
                OnPropertyChanged(nameof(TotalPriceDisc));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// PriceDPC feeds no total in this class, so it notifies only itself.
        /// </summary>
        public decimal PriceDPC
        {
            get { return _PriceDPC; }
            set
            {
                if (_PriceDPC == value)
                {
                    return;
                }

                _PriceDPC = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Used by the STANDART and default branches of both total calculations, so it notifies
        /// both totals.
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set
            {
                if (_Price == value)
                {
                    return;
                }

                _Price = value;
                OnPropertyChanged(nameof(TotalPrice));
                OnPropertyChanged(nameof(TotalPriceDisc));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// TotalPoints multiplies this value by OrderQty, so a change here notifies TotalPoints
        /// too.
        /// </summary>
        decimal _Points;
        /// <summary>
        /// Mnozstvi bodu za 1 polozku
        /// </summary>
        public decimal Points
        {
            get { return _Points; }
            set
            {
                if (_Points == value)
                {
                    return;
                }

                _Points = value;
                OnPropertyChanged(nameof(TotalPoints));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Celkova cena za 1 polozku
        /// </summary>
        public decimal TotalPrice
        {
            get { return getTotalPrice(); }
        }
        /// <summary>
        /// Chooses the unit price by the term selected in VM_APP and multiplies it by OrderQty.
        /// STANDART uses Price, TERMIN1 uses Price_P1_NoDiscount, TERMIN2 uses Price_P2_NoDiscount,
        /// and any other value falls back to Price. Example: Price_P1_NoDiscount 120 and OrderQty 3
        /// under TERMIN1 give 360.
        /// </summary>
        private decimal getTotalPrice()
        {

            // TERMIN_SELECTED is read on every call, and nothing in this class notifies the totals
            // when the selection changes.
            switch (DI.DI.VM_APP.TERMIN_SELECTED)
            {
                case Sortiment_Terminy.STANDART:
                    return Price * OrderQty;
                case Sortiment_Terminy.TERMIN1:
                    return Price_P1_NoDiscount * OrderQty;
                case Sortiment_Terminy.TERMIN2:
                    return Price_P2_NoDiscount * OrderQty;
                default:
                    return Price * OrderQty;
            }
        }
        /// <summary>
        /// Celkova puvodni cena (nez aplikace slevy) za 1 polozku
        /// </summary>
        public decimal TotalPriceNoDiscount
        {
            // Ignores the selected term; for example, PriceNoDiscount 150 and OrderQty 2 give 300.
            get { return PriceNoDiscount * OrderQty; }
        }
        /// <summary>
        /// Celkova sleva za 1 polozku
        /// </summary>
        public decimal TotalPriceDisc
        {
            get { return getTotalPriceDisc(); }
        }
        /// <summary>
        /// The discount total is PriceNoDiscount minus the term's effective unit price, times
        /// OrderQty. Example: PriceNoDiscount 150, Price_P1_PoZapl 120 and OrderQty 2 under TERMIN1
        /// give 60. A unit price above PriceNoDiscount gives a negative total.
        /// </summary>
        private decimal getTotalPriceDisc()
        {
            switch (DI.DI.VM_APP.TERMIN_SELECTED)
            {
                case Sortiment_Terminy.STANDART:
                    return (PriceNoDiscount - Price) * OrderQty;
                case Sortiment_Terminy.TERMIN1:
                    return (PriceNoDiscount - Price_P1_PoZapl) * OrderQty;
                case Sortiment_Terminy.TERMIN2:
                    return (PriceNoDiscount - Price_P2_PoZapl) * OrderQty;
                default:
                    return (PriceNoDiscount - Price) * OrderQty;
            }

        }
        /// <summary>
        /// Celkova cena b za 1 polozku
        /// </summary>
        public decimal TotalPoints
        {
            // Example: Points 2.5 and OrderQty 4 give 10; a zero quantity gives 0.
            get { return Points * OrderQty; }
        }

        /// <summary>
        /// Minimalni sklad
        /// </summary>
        public int WarehouseQtyMin
        {
            // The bound setters notify only themselves. WarehouseZoneText picks up new bounds only
            // when SetWarehouseString runs again.
            get { return _WarehouseQtyMin; }
            set
            {
                if (_WarehouseQtyMin == value)
                {
                    return;
                }

                _WarehouseQtyMin = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Maximalni sklad
        /// </summary>
        public int WarehouseQtyMax
        {
            get { return _WarehouseQtyMax; }
            set
            {
                if (_WarehouseQtyMax == value)
                {
                    return;
                }

                _WarehouseQtyMax = value;
                OnPropertyChanged();
            }
        }
        public string WarehouseInfoText
        {
            get { return _WarehouseInfoText; }
            set
            {
                if (string.Equals(_WarehouseInfoText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _WarehouseInfoText = value;
                OnPropertyChanged();
            }
        }


        public string WarehouseZoneText
        {
            get { return _WarehouseZoneText; }
            set
            {
                if (string.Equals(_WarehouseZoneText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _WarehouseZoneText = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Setting the zone recomputes neither WarehouseZoneText nor the Na_sklade and Nedostatkove
        /// bits; call the two refresh methods after it.
        /// </summary>
        public QuantityZone WarehouseQtyZone
        {
            get { return _WarehouseQtyZone; }
            set
            {
                if (_WarehouseQtyZone == value)
                {
                    return;
                }

                _WarehouseQtyZone = value;
                OnPropertyChanged();
            }
        }

        private string _WarehouseQtyComment1;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string WarehouseQtyComment1
        {
            get { return _WarehouseQtyComment1; }
            set
            {
                if (string.Equals(_WarehouseQtyComment1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _WarehouseQtyComment1 = value;
                OnPropertyChanged();
            }
        }

        private string _WarehouseQtyComment2;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string WarehouseQtyComment2
        {
            get { return _WarehouseQtyComment2; }
            set
            {
                if (string.Equals(_WarehouseQtyComment2, value, StringComparison.Ordinal))
                {
                    return;
                }

                _WarehouseQtyComment2 = value;
                OnPropertyChanged();
            }
        }

        private string _BarCode;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string BarCode
        {
            get { return _BarCode; }
            set
            {
                if (string.Equals(_BarCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _BarCode = value;
                OnPropertyChanged();
            }
        }



        /// <summary>
        /// Holds DateTime.MinValue until a date is assigned.
        /// </summary>
        private DateTime _Expiration = DateTime.MinValue;
        public DateTime Expiration
        {
            get { return _Expiration; }
            set
            {
                if (DateTime.Equals(_Expiration, value))
                {
                    return;
                }

                _Expiration = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Twelve rows, one per month with row 0 for month 1, and three columns. The whole table is
        /// replaced by setPredictions.
        /// </summary>
        int[,] predictions = new int[12, 3];
        /// <summary>
        /// Row for two months before the current one, wrapping into the previous year: January
        /// reads row 10, February row 11, March row 0, and from April on row Month - 3.
        /// </summary>
        private int Row1(int col)
        {
            if (DateTime.Now.Month - 2 < 1)
            {
                return predictions[12 + (DateTime.Now.Month - 1) - 2, col];
            }
            else
            {
                return predictions[DateTime.Now.Month - 1 - 2, col];
            }
        }
        /// <summary>
        /// Previous month's row: January wraps to row 11, otherwise the row is Month - 2; for
        /// example, May reads row 3.
        /// </summary>
        private int Row2(int col)
        {
            if (DateTime.Now.Month == 1)
            {
                return predictions[11, col];
            }
            else
            {
                return predictions[DateTime.Now.Month - 1 - 1, col];
            }
        }
        /// <summary>
        /// Current month's row, Month - 1; for example, row 0 in January and row 11 in December.
        /// </summary>
        private int Row3(int col)
        {
            return predictions[DateTime.Now.Month - 1, col];
        }
        /// <summary>
        /// Next month's row: December wraps to row 0, otherwise the row is Month; for example, May
        /// reads row 5.
        /// </summary>
        private int Row4(int col)
        {
            if (DateTime.Now.Month == 12)
            {
                return predictions[0, col];
            }
            else
            {
                return predictions[DateTime.Now.Month - 1 + 1, col];
            }
        }
        /// <summary>
        /// Row for two months ahead: November reads row 0 and December row 1; otherwise the row is
        /// Month + 1, so October reads row 11.
        /// </summary>
        private int Row5(int col)
        {
            if (DateTime.Now.Month > 10)
            {
                return predictions[DateTime.Now.Month - 1 - 10, col];
            }
            else
            {
                return predictions[DateTime.Now.Month - 1 + 2, col];
            }
        }
        /// <summary>
        /// The fifteen PredictionRow properties lay the table out as five rows, from two months
        /// back to two months ahead, by three columns. Each read uses DateTime.Now, so the values
        /// shift at month boundaries without notification.
        /// </summary>
        public int PredictionRow01Col1
        {
            get { return Row1(0); }
        }
        public int PredictionRow01Col2
        {
            get { return Row1(1); }
        }
        public int PredictionRow01Col3
        {
            get { return Row1(2); }
        }

        public int PredictionRow02Col1
        {
            get { return Row2(0); }
        }
        public int PredictionRow02Col2
        {
            get { return Row2(1); }
        }
        public int PredictionRow02Col3
        {
            get { return Row2(2); }
        }

        public int PredictionRow03Col1
        {
            get { return Row3(0); }
        }
        public int PredictionRow03Col2
        {
            get { return Row3(1); }
        }
        public int PredictionRow03Col3
        {
            get { return Row3(2); }
        }

        public int PredictionRow04Col1
        {
            get { return Row4(0); }
        }
        public int PredictionRow04Col2
        {
            get { return Row4(1); }
        }
        public int PredictionRow04Col3
        {
            get { return Row4(2); }
        }

        public int PredictionRow05Col1
        {
            get { return Row5(0); }
        }
        public int PredictionRow05Col2
        {
            get { return Row5(1); }
        }
        public int PredictionRow05Col3
        {
            get { return Row5(2); }
        }
        string _Name;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Name = value;
                OnPropertyChanged();
            }
        }

        string _description;
        public string description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }

                _description = value;
                // Notifies with the literal name "description", which matches the property name.
                OnPropertyChanged("description");
            }
        }

        int? _type;
        /// <summary>
        /// The nullable setters compare with Nullable.Equals: null against null is no change, while
        /// null against 0 counts as a change and notifies.
        /// </summary>
        public int? type
        {
            get { return _type; }
            set
            {
                if (Nullable.Equals(_type, value))
                {
                    return;
                }

                _type = value;
                OnPropertyChanged();
            }
        }

        int? _status;
        public int? status
        {
            get { return _status; }
            set
            {
                if (Nullable.Equals(_status, value))
                {
                    return;
                }

                _status = value;
                OnPropertyChanged();
            }
        }

        int? _eis_productgroupid;
        public int? eis_productgroupid
        {
            get { return _eis_productgroupid; }
            set
            {
                if (Nullable.Equals(_eis_productgroupid, value))
                {
                    return;
                }

                _eis_productgroupid = value;
                OnPropertyChanged();
            }
        }

        int? _eis_companyid;
        public int? eis_companyid
        {
            get { return _eis_companyid; }
            set
            {
                if (Nullable.Equals(_eis_companyid, value))
                {
                    return;
                }

                _eis_companyid = value;
                OnPropertyChanged();
            }
        }

        int? _eis_bomid;
        public int? eis_bomid
        {
            get { return _eis_bomid; }
            set
            {
                if (Nullable.Equals(_eis_bomid, value))
                {
                    return;
                }

                _eis_bomid = value;
                OnPropertyChanged();
            }
        }

        int? _eis_unitid;
        public int? eis_unitid
        {
            get { return _eis_unitid; }
            set
            {
                if (Nullable.Equals(_eis_unitid, value))
                {
                    return;
                }

                _eis_unitid = value;
                OnPropertyChanged();
            }
        }

        int? _eis_producerid;
        public int? eis_producerid
        {
            get { return _eis_producerid; }
            set
            {
                if (Nullable.Equals(_eis_producerid, value))
                {
                    return;
                }

                _eis_producerid = value;
                OnPropertyChanged();
            }
        }

        decimal? _height;
        public decimal? height
        {
            get { return _height; }
            set
            {
                if (Nullable.Equals(_height, value))
                {
                    return;
                }

                _height = value;
                OnPropertyChanged();
            }
        }

        decimal? _width;
        public decimal? width
        {
            get { return _width; }
            set
            {
                if (Nullable.Equals(_width, value))
                {
                    return;
                }

                _width = value;
                OnPropertyChanged();
            }
        }

        decimal? _depth;
        public decimal? depth
        {
            get { return _depth; }
            set
            {
                if (Nullable.Equals(_depth, value))
                {
                    return;
                }

                _depth = value;
                OnPropertyChanged();
            }
        }

        decimal? _weight;
        public decimal? weight
        {
            get { return _weight; }
            set
            {
                if (Nullable.Equals(_weight, value))
                {
                    return;
                }

                _weight = value;
                OnPropertyChanged();
            }
        }

        int? _action;
        public int? action
        {
            get { return _action; }
            set
            {
                if (Nullable.Equals(_action, value))
                {
                    return;
                }

                _action = value;
                OnPropertyChanged();
            }
        }

        int? _xnew;
        public int? xnew
        {
            get { return _xnew; }
            set
            {
                if (Nullable.Equals(_xnew, value))
                {
                    return;
                }

                _xnew = value;
                OnPropertyChanged();
            }
        }

        int? _recommend;
        public int? recommend
        {
            get { return _recommend; }
            set
            {
                if (Nullable.Equals(_recommend, value))
                {
                    return;
                }

                _recommend = value;
                OnPropertyChanged();
            }
        }

        private string _VoucherNr;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string VoucherNr
        {
            get { return _VoucherNr; }
            set
            {
                if (string.Equals(_VoucherNr, value, StringComparison.Ordinal))
                {
                    return;
                }

                _VoucherNr = value;
                OnPropertyChanged();
            }
        }

        int? _eis_serieid;
        public int? eis_serieid
        {
            get { return _eis_serieid; }
            set
            {
                if (Nullable.Equals(_eis_serieid, value))
                {
                    return;
                }

                _eis_serieid = value;
                OnPropertyChanged();
            }
        }

        int? _eis_vatcodeid;
        public int? eis_vatcodeid
        {
            get { return _eis_vatcodeid; }
            set
            {
                if (Nullable.Equals(_eis_vatcodeid, value))
                {
                    return;
                }

                _eis_vatcodeid = value;
                OnPropertyChanged();
            }
        }

        decimal? _qtyminlimit;
        public decimal? qtyminlimit
        {
            get { return _qtyminlimit; }
            set
            {
                if (Nullable.Equals(_qtyminlimit, value))
                {
                    return;
                }

                _qtyminlimit = value;
                OnPropertyChanged();
            }
        }

        decimal? _qtymaxlimit;
        public decimal? qtymaxlimit
        {
            get { return _qtymaxlimit; }
            set
            {
                if (Nullable.Equals(_qtymaxlimit, value))
                {
                    return;
                }

                _qtymaxlimit = value;
                OnPropertyChanged();
            }
        }

        decimal? _qtynorm;
        public decimal? qtynorm
        {
            get { return _qtynorm; }
            set
            {
                if (Nullable.Equals(_qtynorm, value))
                {
                    return;
                }

                _qtynorm = value;
                OnPropertyChanged();
            }
        }

        decimal? _lastpurchaseprice;
        public decimal? lastpurchaseprice
        {
            get { return _lastpurchaseprice; }
            set
            {
                if (Nullable.Equals(_lastpurchaseprice, value))
                {
                    return;
                }

                _lastpurchaseprice = value;
                OnPropertyChanged();
            }
        }

        decimal? _averagewarehouseprice;
        public decimal? averagewarehouseprice
        {
            get { return _averagewarehouseprice; }
            set
            {
                if (Nullable.Equals(_averagewarehouseprice, value))
                {
                    return;
                }

                _averagewarehouseprice = value;
                OnPropertyChanged();
            }
        }

        int? _allowdiscount;
        public int? allowdiscount
        {
            get { return _allowdiscount; }
            set
            {
                if (Nullable.Equals(_allowdiscount, value))
                {
                    return;
                }

                _allowdiscount = value;
                OnPropertyChanged();
            }
        }

        decimal? _quantity;
        public decimal? quantity
        {
            get { return _quantity; }
            set
            {
                if (Nullable.Equals(_quantity, value))
                {
                    return;
                }

                _quantity = value;
                OnPropertyChanged();
            }
        }

        string _vouchernrext;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string vouchernrext
        {
            get { return _vouchernrext; }
            set
            {
                if (string.Equals(_vouchernrext, value, StringComparison.Ordinal))
                {
                    return;
                }

                _vouchernrext = value;
                OnPropertyChanged();
            }
        }

        string _shortdescription;
        public string shortdescription
        {
            get { return _shortdescription; }
            set
            {
                if (string.Equals(_shortdescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                _shortdescription = value;
                OnPropertyChanged();
            }
        }

        decimal? _basepricevatmst;
        public decimal? basepricevatmst
        {
            get { return _basepricevatmst; }
            set
            {
                if (Nullable.Equals(_basepricevatmst, value))
                {
                    return;
                }

                _basepricevatmst = value;
                OnPropertyChanged();
            }
        }

        string _pricelistextid;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string pricelistextid
        {
            get { return _pricelistextid; }
            set
            {
                if (string.Equals(_pricelistextid, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pricelistextid = value;
                OnPropertyChanged();
            }
        }

        string _nicename;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string nicename
        {
            get { return _nicename; }
            set
            {
                if (string.Equals(_nicename, value, StringComparison.Ordinal))
                {
                    return;
                }

                _nicename = value;
                OnPropertyChanged();
            }
        }

        string _variants;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string variants
        {
            get { return _variants; }
            set
            {
                if (string.Equals(_variants, value, StringComparison.Ordinal))
                {
                    return;
                }

                _variants = value;
                OnPropertyChanged();
            }
        }

        string _excerpt;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string excerpt
        {
            get { return _excerpt; }
            set
            {
                if (string.Equals(_excerpt, value, StringComparison.Ordinal))
                {
                    return;
                }

                _excerpt = value;
                OnPropertyChanged();
            }
        }

        string _warranty;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string warranty
        {
            get { return _warranty; }
            set
            {
                if (string.Equals(_warranty, value, StringComparison.Ordinal))
                {
                    return;
                }

                _warranty = value;
                OnPropertyChanged();
            }
        }

        DateTime? _lastupdate;
        public DateTime? lastupdate
        {
            get { return _lastupdate; }
            set
            {
                if (Nullable.Equals(_lastupdate, value))
                {
                    return;
                }

                _lastupdate = value;
                OnPropertyChanged();
            }
        }

        int? _priority;
        public int? priority
        {
            get { return _priority; }
            set
            {
                if (Nullable.Equals(_priority, value))
                {
                    return;
                }

                _priority = value;
                OnPropertyChanged();
            }
        }

        int? _int01;
        public int? int01
        {
            get { return _int01; }
            set
            {
                if (Nullable.Equals(_int01, value))
                {
                    return;
                }

                _int01 = value;
                OnPropertyChanged();
            }
        }

        string _evidioid;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string evidioid
        {
            get { return _evidioid; }
            set
            {
                if (string.Equals(_evidioid, value, StringComparison.Ordinal))
                {
                    return;
                }

                _evidioid = value;
                OnPropertyChanged();
            }
        }

        string _brarovel;
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string brarovel
        {
            get { return _brarovel; }
            set
            {
                if (string.Equals(_brarovel, value, StringComparison.Ordinal))
                {
                    return;
                }

                _brarovel = value;
                OnPropertyChanged();
            }
        }



        /// <summary>
        /// Removes the product from the order. It sets the quantity to zero through the user path,
        /// clears the selected product on VM_APP_ORDER_SINGLETON, recalculates, and then reapplies
        /// the filter, so the filter runs against the recalculated order.
        /// </summary>
        public async System.Threading.Tasks.Task _RemoveRowCommand()
        {
            ChangeOrderQtyByUser(0);
            DI.DI.VM_APP_ORDER_SINGLETON.Product_Selected = null;
            DI.DI.VM_APP.ReCalcOrder();
            DI.DI.VM_APP_ORDER_SINGLETON.setFilter();
            System.Threading.Thread.Sleep(1);
        }
        public ICommand RemoveRowCommand
        {
            get { return _RemoveRow; }
            set
            {
                if (Equals(_RemoveRow, value))
                {
                    return;
                }

                _RemoveRow = value;
                OnPropertyChanged();
            }
        }
        public bool AddingIsRunning
        {
            get { return _AddingIsRunning; }
            set
            {
                if (_AddingIsRunning == value)
                {
                    return;
                }

                _AddingIsRunning = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Adds one unit, with no upper bound, and recalculates the order.
        /// </summary>
        public async System.Threading.Tasks.Task _AddOneCommand()
        {
            ChangeOrderQtyByUser(OrderQty + 1);
            DI.DI.VM_APP.ReCalcOrder();
            System.Threading.Thread.Sleep(1);
        }
        /// <summary>
        /// Rounds up to the next multiple of Package. With Package 5: 7 becomes 10, 10 becomes 15
        /// and 0 becomes 5.
        /// </summary>
        public async System.Threading.Tasks.Task _AddPackageCommand()
        {
            ChangeOrderQtyByUser(OrderQty + Package - (OrderQty % Package));
            DI.DI.VM_APP.ReCalcOrder();
            System.Threading.Thread.Sleep(1);
        }

        /// <summary>
        /// The guard keeps the quantity from going below zero; at zero no recalculation runs.
        /// </summary>
        public async System.Threading.Tasks.Task _RemoveOneCommand()
        {
            if (OrderQty > 0)
            {
                ChangeOrderQtyByUser(OrderQty - 1);
                DI.DI.VM_APP.ReCalcOrder();
            }
            System.Threading.Thread.Sleep(1);
        }
        public string ImagePath
        {
            get { return _ImagePath; }
            set
            {
                if (string.Equals(_ImagePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ImagePath = value;
                OnPropertyChanged();
            }
        }
        public int LandatorWebID
        {
            get { return _LandatorWebID; }
            set
            {
                if (_LandatorWebID == value)
                {
                    return;
                }

                _LandatorWebID = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fetches the first gallery path from VM_APP for ABO_KmenovaKartaID with index 0 while the
        /// cache is string.Empty. If the lookup returns an empty string, it is asked again on each
        /// read; a null result is kept until the id changes.
        /// </summary>
        public string Gallery1ImagePath
        {
            get
            {
                if (gallery1ImagePath == string.Empty)
                    gallery1ImagePath = DI.DI.VM_APP.GET_GalleryImagePath(ABO_KmenovaKartaID, 0);
                return gallery1ImagePath;
            }
            // Assigning string.Empty here makes the next read fetch the path again.
            set
            {
                if (string.Equals(gallery1ImagePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                gallery1ImagePath = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same lazy lookup for the second path, using GET_GalleryImagePath2 with index 1.
        /// </summary>
        public string Gallery2ImagePath
        {
            get
            {
                if (gallery2ImagePath == string.Empty)
                    gallery2ImagePath = DI.DI.VM_APP.GET_GalleryImagePath2(ABO_KmenovaKartaID, 1);
                return gallery2ImagePath;
            }
            set
            {
                if (string.Equals(gallery2ImagePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                gallery2ImagePath = value;
                OnPropertyChanged();
            }
        }
    }
}
