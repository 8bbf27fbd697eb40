/*
 * Customer picker view model that loads the accounts the activated user may see and shows them
 * through a filterable collection view. Typing into Filter_Fulltext restarts a 250 ms timer, and
 * the tick applies one text filter across seven account fields, so a burst of keystrokes filters
 * once. Selecting a customer stores the chosen account on the application view model. If that
 * account has an eis user id, the code may register the user with the hub and then moves on to the
 * synchronize page.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using PRITENIX;
using EvraDor;
using EvraDor.Synchronizator.Classes;

namespace EvraDor.ViewModels
{
    public class VM_SelectCustomer : VM_Datagrid_base
    {
        /// <summary>
        /// Debounce timer for the full-text filter. As a DispatcherTimer, it raises Tick on the
        /// dispatcher of the thread that created this object.
        /// </summary>
        private readonly DispatcherTimer? FulltextTimer = new DispatcherTimer();
        private bool _SelectionIsRunning;
        public bool SelectionIsRunning
        {
            get { return _SelectionIsRunning; }
            set
            {
                if (_SelectionIsRunning == value)
                    return;
                _SelectionIsRunning = value;
                OnPropertyChanged(nameof(SelectionIsRunning));
            }
        }
        /// <summary>
        /// The chosen account is stored on the application view model even if the checks below
        /// fail. Navigation happens only when the account is non-null and has a non-empty
        /// EXTID_eis_user.
        /// </summary>
        public async Task _SelectUserCommand()
        {
            await RunCommandAsync(() => SelectionIsRunning, async () =>
            {
                DI.DI.VM_APP.SelectedUser = Account_Selected;
                if ((DI.DI.VM_APP.SelectedUser != null) && (DI.DI.VM_APP.SelectedUser.EXTID_eis_user != null) && (DI.DI.VM_APP.SelectedUser.EXTID_eis_user.Length > 0))
                {
                    // The hub call depends only on USERCODE being non-empty, not on which account
                    // was chosen.
                    if (DI.DI.VM_APP.USERCODE.Length > 0)
                        HUB.HUB.APP_HUB.CLIENT__FOR_HUB__Set_User(SecurityNew.GetActiveGuid(), DI.DI.VM_APP.USERCODE);
                    DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.Synchronize);
                }
            });
        }

        public ICommand? SelectUserCommand { get => _SelectUserCommand0; set { if (object.Equals(_SelectUserCommand0, value)) return; _SelectUserCommand0 = value; OnPropertyChanged(nameof(SelectUserCommand)); } } ICommand _SelectUserCommand0;

        public VM_SelectCustomer()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
            }
            // The tick handler and the interval are wired before ReFill and before any filter text
            // can change, so the first keystroke already debounces.
            FulltextTimer.Tick += new EventHandler(FulltextTimer_Tick);
            FulltextTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);


            ReFill();

            SelectUserCommand = new RelayCommand(async () => { await _SelectUserCommand(); });
        }

        /// <summary>
        /// The timer is stopped first so it fires once per pause in typing instead of repeating
        /// every 250 ms.
        /// </summary>
        private void FulltextTimer_Tick(object? sender, EventArgs e)
        {
            FulltextTimer.Stop();
            USERS_SetFilter();
        }




        // FIELDS =======================================================================================

        private Models.OSApp_Account _SelectedAccount;
        public Models.OSApp_Account Account_Selected
        {
            get { return _SelectedAccount; }
            set
            {
                if (Equals(_SelectedAccount, value))
                    return;
                _SelectedAccount = value;
                OnPropertyChanged(nameof(Account_Selected));
            }
        }

        private ObservableCollection<Models.OSApp_Account> _OC_Accounts;
        /// <summary>
        /// Replacing the collection also rebuilds OC_AccountsView from its default view, so any
        /// filter set earlier does not carry over to the new data.
        /// </summary>
        public ObservableCollection<Models.OSApp_Account> OC_Accounts { get { return _OC_Accounts; } private set { _OC_Accounts = value; OC_AccountsView = CollectionViewSource.GetDefaultView(value); OnPropertyChanged("OC_AccountsView"); } }
        /// <summary>
        /// Warehouses are initialised before the accounts are read. The account query is limited by
        /// the activated user's rights and admin area and reads from the private data store.
        /// </summary>
        public void ReFill()
        {
            DI.DI.VM_APP.PRE_Init_APP_Warehouses();

            var Prava = DI.DI.VM_APP.ActivatedUser.USER_Prava;
            var AdminOblast = DI.DI.VM_APP.AdminOblast;
            OC_Accounts = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.GetAccountsNonAdmin(Synchronizator.Classes.SE.DBType.PRIVATE_DATA, Prava, AdminOblast);
        }

        private ICollectionView _OC_AccountsView;
        public ICollectionView OC_AccountsView { get { return _OC_AccountsView; } private set { if (Equals(_OC_AccountsView, value)) return; _OC_AccountsView = value; OnPropertyChanged(nameof(OC_AccountsView)); } }

        protected override Task _Search_Execute()
        {
            USERS_SetFilter();
            return Task.CompletedTask;
        }
        internal void USERS_SetFilter()
        {
            // A null filter text clears the filter. Any non-null text, including an empty string,
            // installs a predicate.
            Predicate<object>? filter = null;
            if (!Equals(_Filter_Fulltext, null))
            {
                // An account passes if any of the seven fields matches, using ComplexContains with
                // current-culture, case-insensitive comparison. For example, "nov" keeps an
                // account whose customer name or user name contains "Nov".
                filter = (item) =>
                {
                    var pr = (Models.OSApp_Account)item;
                    return pr.CUSTOMER_Nazev.ComplexContains(_Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase) ||
                    pr.USER_Jmeno.ComplexContains(_Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase) ||
                    pr.EXTID_Customer_Matka.ComplexContains(_Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase) ||
                    pr.USER_AdresaNazev.ComplexContains(_Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase) ||
                    pr.EXTID_eis_customer.ComplexContains(_Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase) ||
                    pr.EXTID_eis_user.ComplexContains(_Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase) ||
                    pr.MoneyUserID.ComplexContains(_Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase);
                };
            }

            OC_AccountsView.Filter = filter;
        }

        /// <summary>
        /// Clears only the view filter. Filter_Fulltext keeps its text.
        /// </summary>
        protected override Task _Search_Reset()
        {
            OC_AccountsView.Filter = null;
            return Task.CompletedTask;
        }

        private string _Filter_Fulltext;
        public string Filter_Fulltext
        {
            get { return _Filter_Fulltext; }
            set
            {
                if (_Filter_Fulltext != value)
                {
                    _Filter_Fulltext = value;
                    OnPropertyChanged(nameof(Filter_Fulltext));

                    // Stopping and then starting again resets the countdown. For example,
                    // keystrokes 100 ms apart keep pushing the tick back, and the filter runs 250
                    // ms after the last one.
                    if (FulltextTimer.IsEnabled)
                        FulltextTimer.Stop();
                    FulltextTimer.Start();
                }
            }
        }

    }
}
