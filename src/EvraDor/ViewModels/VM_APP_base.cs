/*
 * Serves as the common base for app page view models. It gives every derived page the same set of
 * navigation commands, four overridable developer commands, an entry Code and an activation busy
 * flag. Each navigation command is built in the constructor and calls a method that asks the
 * shared DI.DI.VM_APP navigator to change page only when the app is not already showing the
 * target. The class derives from PRITENIX.VM_Datagrid_base and answers its search hooks with
 * completed tasks, so these pages have no search behaviour of their own. Derived pages such as the
 * two confirm view models add their own commands on top.
 */
namespace EvraDor.ViewModels
{
    using LandaTor_Dalteto;
    using EvraDor.DataModels;
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;

    public class VM_APP_base : PRITENIX.VM_Datagrid_base
    {
        /// <summary>
        /// Entry code bound by the view; VM_APP_Actions, which does not derive from this class,
        /// declares its own separate copy.
        /// </summary>
        string code;

        public string Code
        {
            get { return code; }
            set
            {
                // Ordinal comparison treats a change in case alone as new; unchanged values return
                // early without a PropertyChanged notification.
                if (String.Equals(code, value, StringComparison.Ordinal))
                    return;
                else
                {
                    code = value;
                    OnPropertyChanged("Code");
                }
            }
        }

        /// <summary>
        /// Busy flag for activation work, kept in the base so any derived page can bind to it.
        /// </summary>
        bool activationIsRunning;

        public bool ActivationIsRunning
        {
            get { return activationIsRunning; }
            set
            {
                if (activationIsRunning == value)
                    return;
                else
                {
                    activationIsRunning = value;
                    OnPropertyChanged("ActivationIsRunning");
                }
            }
        }

        #region COMMANDS

        /// <summary>
        /// Each command property below follows the same pattern: Object.Equals copes with null on
        /// either side, and PropertyChanged fires only when a different command instance is
        /// assigned.
        /// </summary>
        System.Windows.Input.ICommand toOrderCommand;

        public System.Windows.Input.ICommand ToOrderCommand
        {
            get { return toOrderCommand; }
            set
            {
                if (Object.Equals(toOrderCommand, value))
                    return;
                else
                {
                    toOrderCommand = value;
                    OnPropertyChanged("ToOrderCommand");
                }
            }
        }

        System.Windows.Input.ICommand _ToOrdersCommand;

        public System.Windows.Input.ICommand ToOrdersCommand
        {
            get { return _ToOrdersCommand; }
            set
            {
                if (Object.Equals(_ToOrdersCommand, value))
                    return;
                else
                {
                    _ToOrdersCommand = value;
                    OnPropertyChanged("ToOrdersCommand");
                }
            }
        }

        System.Windows.Input.ICommand _ToContactsCommand;

        public System.Windows.Input.ICommand ToContactsCommand
        {
            get { return _ToContactsCommand; }
            set
            {
                if (Object.Equals(_ToContactsCommand, value))
                    return;
                else
                {
                    _ToContactsCommand = value;
                    OnPropertyChanged("ToContactsCommand");
                }
            }
        }

        System.Windows.Input.ICommand _ToInvoicesCommand;

        public System.Windows.Input.ICommand ToInvoicesCommand
        {
            get { return _ToInvoicesCommand; }
            set
            {
                if (Object.Equals(_ToInvoicesCommand, value))
                    return;
                else
                {
                    _ToInvoicesCommand = value;
                    OnPropertyChanged("ToInvoicesCommand");
                }
            }
        }

        System.Windows.Input.ICommand _ToRewardsCommand;

        public System.Windows.Input.ICommand ToRewardsCommand
        {
            get { return _ToRewardsCommand; }
            set
            {
                if (Object.Equals(_ToRewardsCommand, value))
                    return;
                else
                {
                    _ToRewardsCommand = value;
                    OnPropertyChanged("ToRewardsCommand");
                }
            }
        }

        System.Windows.Input.ICommand _ToSortimentCommand;

        public System.Windows.Input.ICommand ToSortimentCommand
        {
            get { return _ToSortimentCommand; }
            set
            {
                if (Object.Equals(_ToSortimentCommand, value))
                    return;
                else
                {
                    _ToSortimentCommand = value;
                    OnPropertyChanged("ToSortimentCommand");
                }
            }
        }

        System.Windows.Input.ICommand _ToSuportCommand;

        public System.Windows.Input.ICommand ToSuportCommand
        {
            get { return _ToSuportCommand; }
            set
            {
                if (Object.Equals(_ToSuportCommand, value))
                    return;
                else
                {
                    _ToSuportCommand = value;
                    OnPropertyChanged("ToSuportCommand");
                }
            }
        }

      



        System.Windows.Input.ICommand _ToUndeliveredCommand;

        public System.Windows.Input.ICommand ToUndeliveredCommand
        {
            get { return _ToUndeliveredCommand; }
            set
            {
                if (Object.Equals(_ToUndeliveredCommand, value))
                    return;
                else
                {
                    _ToUndeliveredCommand = value;
                    OnPropertyChanged("ToUndeliveredCommand");
                }
            }
        }

        System.Windows.Input.ICommand _ToInfoCommand;

        public System.Windows.Input.ICommand ToInfoCommand
        {
            get { return _ToInfoCommand; }
            set
            {
                if (Object.Equals(_ToInfoCommand, value))
                    return;
                else
                {
                    _ToInfoCommand = value;
                    OnPropertyChanged("ToInfoCommand");
                }
            }
        }


        /// <summary>
        /// Dev1 to Dev4 do nothing in this class; derived pages give them behaviour by overriding
        /// the matching virtual method.
        /// </summary>
        System.Windows.Input.ICommand _Dev1Command;

        public System.Windows.Input.ICommand Dev1Command
        {
            get { return _Dev1Command; }
            set
            {
                if (Object.Equals(_Dev1Command, value))
                    return;
                else
                {
                    _Dev1Command = value;
                    OnPropertyChanged("Dev1Command");
                }
            }
        }

        System.Windows.Input.ICommand _Dev2Command;

        public System.Windows.Input.ICommand Dev2Command
        {
            get { return _Dev2Command; }
            set
            {
                if (Object.Equals(_Dev2Command, value))
                    return;
                else
                {
                    _Dev2Command = value;
                    OnPropertyChanged("Dev2Command");
                }
            }
        }

        System.Windows.Input.ICommand _Dev3Command;

        public System.Windows.Input.ICommand Dev3Command
        {
            get { return _Dev3Command; }
            set
            {
                if (Object.Equals(_Dev3Command, value))
                    return;
                else
                {
                    _Dev3Command = value;
                    OnPropertyChanged("Dev3Command");
                }
            }
        }

        System.Windows.Input.ICommand _Dev4Command;

        public System.Windows.Input.ICommand Dev4Command
        {
            get { return _Dev4Command; }
            set
            {
                if (Object.Equals(_Dev4Command, value))
                    return;
                else
                {
                    _Dev4Command = value;
                    OnPropertyChanged("Dev4Command");
                }
            }
        }
        #endregion


        public VM_APP_base()
        {
            bool isInDesignMode = System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
            // All thirteen commands, nine navigation and four Dev, are created here. Derived
            // constructors run after this one, so they can read these commands or assign
            // replacements through the setters.
            ToOrderCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToOrderCommandAsync();
            });
            ToOrdersCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToOrdersCommandAsync();
            });
            ToContactsCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToContactsCommandAsync();
            });
            ToInvoicesCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToInvoicesCommandAsync();
            });
            ToRewardsCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToRewardsCommandAsync();
            });
            ToSortimentCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToSortimentCommandAsync();
            });
            ToSuportCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToSuportCommandAsync();
            });
            ToUndeliveredCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToUndeliveredCommandAsync();
            });
            ToInfoCommand = new PRITENIX.RelayCommand(async () =>
            {
                await ToInfoCommandAsync();
            });

            // Each Dev command forwards to its virtual method, so an override in a subclass is
            // what actually runs when the view fires the command.
            Dev1Command = new PRITENIX.RelayCommand(async () =>
            {
                await Dev1CommandAsync();
            });
            Dev2Command = new PRITENIX.RelayCommand(async () =>
            {
                await Dev2CommandAsync();
            });
            Dev3Command = new PRITENIX.RelayCommand(async () =>
            {
                await Dev3CommandAsync();
            });
            Dev4Command = new PRITENIX.RelayCommand(async () =>
            {
                await Dev4CommandAsync();
            });

        }

    

        /// <summary>
        /// By default this does nothing but a one-millisecond delay, and the same holds for the
        /// other three Dev methods until a subclass overrides them.
        /// </summary>
        public virtual async Task Dev1CommandAsync()
        {
            await Task.Delay(1);
        }

        public virtual async Task Dev2CommandAsync()
        {
            await Task.Delay(1);
        }

        public virtual async Task Dev3CommandAsync()
        {
            await Task.Delay(1);
        }

        public virtual async Task Dev4CommandAsync()
        {
            await Task.Delay(1);
        }




        /// <summary>
        /// Compares against CurrentPage before navigating. If the app already shows APP_Orders,
        /// firing ToOrdersCommand makes no GoToPage call, so no page change or reload of the same
        /// page is triggered from here.
        /// </summary>
        void switchpageifdiferent (ApplicationPage _page)
        {
            if (DI.DI.VM_APP.CurrentPage != _page)
            {
                DI.DI.VM_APP.GoToPage(_page);
            }
        }



        /// <summary>
        /// Every To...CommandAsync method below works the same way: it switches to its page if
        /// needed and then awaits a one-millisecond delay, so the page switch completes
        /// synchronously before the method first yields.
        /// </summary>
        public async Task ToOrderCommandAsync()
        {
            switchpageifdiferent(ApplicationPage.APP_Order);
            await Task.Delay(1);

        }

        /// <summary>
        /// The confirm pages also reach APP_Orders after sending, but they call GoToPage directly,
        /// without this same-page check.
        /// </summary>
        public async Task ToOrdersCommandAsync()
        {
            switchpageifdiferent(ApplicationPage.APP_Orders);
            await Task.Delay(1);

        }
        public async Task ToContactsCommandAsync()
        {
            switchpageifdiferent(ApplicationPage.APP_Contacts);
            await Task.Delay(1);

        }
        public async Task ToInvoicesCommandAsync()
        {
            switchpageifdiferent(ApplicationPage.APP_Invoices);
            await Task.Delay(1);

        }
        public async Task ToRewardsCommandAsync()
        {
            // APP_Rewards is also the target of the back command on VM_APP_ConfirmReward.
            switchpageifdiferent(ApplicationPage.APP_Rewards);
            await Task.Delay(1);

        }
        public async Task ToSortimentCommandAsync()
        {
            switchpageifdiferent(ApplicationPage.APP_Sortiment);
            await Task.Delay(1);

        }
        public async Task ToSuportCommandAsync()
        {
            switchpageifdiferent(ApplicationPage.APP_Support);
            await Task.Delay(1);

        }
     
        public async Task ToUndeliveredCommandAsync()
        {
            switchpageifdiferent(ApplicationPage.APP_Undelivered);
            await Task.Delay(1);

        }

        public async Task ToInfoCommandAsync()
        {
            // Info is the same page that ActivateAsync in VM_APP_Actions opens after its delay.
            switchpageifdiferent(ApplicationPage.Info);
            await Task.Delay(1);

        }

        /// <summary>
        /// Search reset and search execute both return completed tasks, so the datagrid base's
        /// search hooks do nothing on pages that derive from this class unless they override them
        /// again.
        /// </summary>
        protected override Task _Search_Reset()
        {
            return Task.CompletedTask;
        }

        protected override Task _Search_Execute()
        {
            return Task.CompletedTask;
        }
    }




}
