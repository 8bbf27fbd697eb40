/*
 * Holds bindable state for a sortiment and order screen: the activated and selected accounts,
 * activation and error flags, a fixed set of filter items each tied to one FilterBits value, the
 * current page view model, and order totals split by VAT band with transport flags. Every property
 * setter compares the new value with the stored one and returns without notifying when they match,
 * so OnPropertyChanged runs only on a real change. The constructor fills two order sums and
 * enables the first filter. The static members build a new object on every read rather than
 * handing out a shared one.
 */
using EvraDor.DataModels;
using EvraDor.DI;
using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using PRITENIX;
using Sentry.Protocol;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// No collection or service is held here; all state lives in the backing fields below and is
    /// read and written through the notifying properties.
    /// </summary>
    public class DVM_APP_Sortiment : VM_base
    {
        /// <summary>
        /// Each read runs the constructor again and returns a separate object, so a value set
        /// through one read of Instance is not visible through the next.
        /// </summary>
        public static DVM_APP_Sortiment Instance => new();

        /// <summary>
        /// OrderA and OrderB each build a new order on every read and differ only in isSelected,
        /// true for OrderA and false for OrderB.
        /// </summary>
        public static eis_salesorder OrderA => new eis_salesorder() { isSelected = true };
        public static eis_salesorder OrderB => new eis_salesorder() { isSelected = false };

        OSApp_Account _activatedUser;
        /// <summary>
        /// object.Equals treats two nulls as equal and otherwise defers to the account's Equals, so
        /// assigning null twice or an equal account raises no notification.
        /// </summary>
        public OSApp_Account ActivatedUser { get => _activatedUser; set { if (object.Equals(_activatedUser, value)) return; _activatedUser = value; OnPropertyChanged(); } }

        OSApp_Account _selectedUser;
        public OSApp_Account SelectedUser { get => _selectedUser; set { if (object.Equals(_selectedUser, value)) return; _selectedUser = value; OnPropertyChanged(); } }

        bool activated;
        public bool isActivated { get => activated; set { if (activated == value) return; activated = value; OnPropertyChanged(); } }

        bool islandatoruser;
        public bool isLandatorUser { get => islandatoruser; set { if (islandatoruser == value) return; islandatoruser = value; OnPropertyChanged(); } }

        /// <summary>
        /// Starts as an empty string rather than null; string == compares contents, so setting the
        /// same text again does not notify.
        /// </summary>
        string app_error = "";
        public string App_Error { get => app_error; set { if (app_error == value) return; app_error = value; OnPropertyChanged(); } }

        string adminoblast = "";
        public string AdminOblast { get => adminoblast; set { if (adminoblast == value) return; adminoblast = value; OnPropertyChanged(); } }

        bool parametervisible = true;

        public bool ParametersVisible { get => parametervisible; set { if (parametervisible == value) return; parametervisible = value; OnPropertyChanged(); } }

        /// <summary>
        /// Each filter field starts disabled and carries its own FilterBits value; Filter08 down to
        /// Filter00 and then Filter09 to Filter12 make thirteen items, and only Filter00 is
        /// replaced in the constructor.
        /// </summary>
        VM_FilterList_Item filter08 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B08_chemicky, Enabled = false };

        /// <summary>
        /// Replacing the item notifies only the Filter08 property; changes made inside the existing
        /// item do not pass through this setter.
        /// </summary>
        public VM_FilterList_Item Filter08 { get => filter08; set { if (object.Equals(filter08, value)) return; filter08 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter07 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B07_bezprodavace, Enabled = false };

        public VM_FilterList_Item Filter07 { get => filter07; set { if (object.Equals(filter07, value)) return; filter07 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter06 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B06_podpora_tv, Enabled = false };

        public VM_FilterList_Item Filter06 { get => filter06; set { if (object.Equals(filter06, value)) return; filter06 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter05 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B05_podpora_tisk, Enabled = false };

        public VM_FilterList_Item Filter05 { get => filter05; set { if (object.Equals(filter05, value)) return; filter05 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter04 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B04, Enabled = false };

        public VM_FilterList_Item Filter04 { get => filter04; set { if (object.Equals(filter04, value)) return; filter04 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter03 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B03, Enabled = false };

        public VM_FilterList_Item Filter03 { get => filter03; set { if (object.Equals(filter03, value)) return; filter03 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter02 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B02, Enabled = false };

        public VM_FilterList_Item Filter02 { get => filter02; set { if (object.Equals(filter02, value)) return; filter02 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter01 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B01, Enabled = false };

        public VM_FilterList_Item Filter01 { get => filter01; set { if (object.Equals(filter01, value)) return; filter01 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter00 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B00_cenova_akce, Enabled = false };

        public VM_FilterList_Item Filter00 { get => filter00; set { if (object.Equals(filter00, value)) return; filter00 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter09 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B09_Prirodni, Enabled = false };

        public VM_FilterList_Item Filter09 { get => filter09; set { if (object.Equals(filter09, value)) return; filter09 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter10 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B10, Enabled = false };

        public VM_FilterList_Item Filter10 { get => filter10; set { if (object.Equals(filter10, value)) return; filter10 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter11 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B11_vkosiku, Enabled = false };

        public VM_FilterList_Item Filter11 { get => filter11; set { if (object.Equals(filter11, value)) return; filter11 = value; OnPropertyChanged(); } }

        VM_FilterList_Item filter12 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B12_skladem, Enabled = false };

        public VM_FilterList_Item Filter12 { get => filter12; set { if (object.Equals(filter12, value)) return; filter12 = value; OnPropertyChanged(); } }


        VM_base _currentPageViewModel;
        /// <summary>
        /// Holds whichever VM_base page object is current; only a different object, by its Equals,
        /// raises a change notification.
        /// </summary>
        public VM_base CurrentPageViewModel { get => _currentPageViewModel; set { if (object.Equals(_currentPageViewModel, value)) return; _currentPageViewModel = value; OnPropertyChanged(); } }

        bool sidemenuvisible;
        public bool SideMenuVisible { get => sidemenuvisible; set { if (sidemenuvisible == value) return; sidemenuvisible = value; OnPropertyChanged(); } }

        /// <summary>
        /// Starts with a fixed Czech sentence and changes only when this setter is given different
        /// text.
        /// </summary>
        string orderDeliveryPriceText = "Dopravu máte zdarma.";
        public string OrderDeliveryPriceText { get => orderDeliveryPriceText; set { if (orderDeliveryPriceText == value) return; orderDeliveryPriceText = value; OnPropertyChanged(); } }

        /// <summary>
        /// Starts as true, so the server counts as reachable until something sets it to false.
        /// </summary>
        bool serverreachable = true;
        public bool ServerReachable { get => serverreachable; set { if (serverreachable == value) return; serverreachable = value; OnPropertyChanged(); } }

        bool applicationactivated = false;
        /// <summary>
        /// Kept apart from isActivated above; the two flags have separate backing fields and
        /// neither setter changes the other.
        /// </summary>
        public bool ApplicationActivated { get => applicationactivated; set { if (applicationactivated == value) return; applicationactivated = value; OnPropertyChanged(); } }

        decimal ordersumpoints;
        /// <summary>
        /// Decimal == compares numeric value, not scale, so setting 5.00m over a stored 5.0m
        /// returns early, keeps 5.0m and raises no notification.
        /// </summary>
        public decimal OrderSumPoints { get => ordersumpoints; set { if (ordersumpoints == value) return; ordersumpoints = value; OnPropertyChanged(); } }

        decimal ordersumnodiscountwithoutvat;

        public decimal OrderSumNoDiscountWithoutVAT { get => ordersumnodiscountwithoutvat; set { if (ordersumnodiscountwithoutvat == value) return; ordersumnodiscountwithoutvat = value; OnPropertyChanged(); } }

        decimal ordersumnodiscountdifference;

        /// <summary>
        /// Stored as given; no getter here derives it from OrderSumNoDiscountWithoutVAT and
        /// OrderSumWihoutVAT, so whoever sets those must also set this difference.
        /// </summary>
        public decimal OrderSumNoDiscountDifference { get => ordersumnodiscountdifference; set { if (ordersumnodiscountdifference == value) return; ordersumnodiscountdifference = value; OnPropertyChanged(); } }

        decimal ordersumwithoutvat;

        public decimal OrderSumWihoutVAT { get => ordersumwithoutvat; set { if (ordersumwithoutvat == value) return; ordersumwithoutvat = value; OnPropertyChanged(); } }

        decimal ordersumvat;

        public decimal OrderSumVAT { get => ordersumvat; set { if (ordersumvat == value) return; ordersumvat = value; OnPropertyChanged(); } }

        decimal ordersumtotal;

        public decimal OrderSumTotal { get => ordersumtotal; set { if (ordersumtotal == value) return; ordersumtotal = value; OnPropertyChanged(); } }

        decimal ordersumvatlow;

        /// <summary>
        /// The VAT and base amounts come in three bands, low, base and zero, each with its own
        /// independent field; nothing here adds them up into OrderSumVAT or OrderSumTotal.
        /// </summary>
        public decimal OrderSumVATLow { get => ordersumvatlow; set { if (ordersumvatlow == value) return; ordersumvatlow = value; OnPropertyChanged(); } }

        decimal ordersumvatbase;

        public decimal OrderSumVATBase { get => ordersumvatbase; set { if (ordersumvatbase == value) return; ordersumvatbase = value; OnPropertyChanged(); } }

        decimal ordersumvatzero;

        public decimal OrderSumVATZero { get => ordersumvatzero; set { if (ordersumvatzero == value) return; ordersumvatzero = value; OnPropertyChanged(); } }

        decimal ordersumbaselow;

        public decimal OrderSumBaseLow { get => ordersumbaselow; set { if (ordersumbaselow == value) return; ordersumbaselow = value; OnPropertyChanged(); } }

        decimal ordersumbasebase;

        public decimal OrderSumBaseBase { get => ordersumbasebase; set { if (ordersumbasebase == value) return; ordersumbasebase = value; OnPropertyChanged(); } }

        decimal ordersumbasezero;

        public decimal OrderSumBaseZero { get => ordersumbasezero; set { if (ordersumbasezero == value) return; ordersumbasezero = value; OnPropertyChanged(); } }

        /// <summary>
        /// Both transport flags are plain state: OrderTransportAdded starts false and
        /// OrderTransportToPay starts true, and changing them does not update the totals or
        /// OrderDeliveryPriceText.
        /// </summary>
        bool ordertransportadded = false;

        public bool OrderTransportAdded { get => ordertransportadded; set { if (ordertransportadded == value) return; ordertransportadded = value; OnPropertyChanged(); } }

        bool ordertransporttopay = true;

        public bool OrderTransportToPay { get => ordertransporttopay; set { if (ordertransporttopay == value) return; ordertransporttopay = value; OnPropertyChanged(); } }

        /// <summary>
        /// Runs on every construction, including each read of Instance.
        /// </summary>
        public DVM_APP_Sortiment()
        {
            // Both sums get the same literal through their setters, so each raises one change
            // notification; the other totals stay at zero.
            OrderSumWihoutVAT = 54654542.659m;
            OrderSumTotal = 54654542.659m;
            // Replaces the default disabled Filter00 with a new enabled item for the same bit, so
            // after construction it is the only enabled filter.
            Filter00 = new VM_FilterList_Item() { Enabled = true, FiltrBit = E.FilterBits.B00_cenova_akce };
        }
    }
}
