/*
 * Models a navigation bar. VM_NavigationList holds the item list, and each VM_NavigationList_Item
 * pairs an icon view model, a name, a tooltip and a target page with a command that moves the
 * application to that page. IsSelected is not stored; every read compares the target page with the
 * application's current page. Its notification is raised only when TargetPage changes or when
 * Fire_OnPropertyChanged_IsSelected is called. The DVM classes build sample instances.
 */
using EvraDor.DataModels;
using EvraDor.DI;
using PRITENIX;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using OS_LandaTor_Dalteto.G;

namespace EvraDor.ViewModels
{
    public class DVM_NavigationList : VM_NavigationList
    {
        /// <summary>
        /// Returns a new instance on every read.
        /// </summary>
        public static DVM_NavigationList Instance { get { return new DVM_NavigationList(); } }
        public DVM_NavigationList()
        {
            // Only the reference is assigned, so this instance and its source share one list
            // object.
            Items = C.VM_Navigation_KonfiguraceMenu.Items;
        }
    }
    public class VM_NavigationList : VM_base
    {
        #region Items 
        /// <summary>
        /// Polozky v horní liště
        /// </summary>
        public System.Collections.Generic.List<VM_NavigationList_Item> Items
        {
            get { return _Items; }
            set
            {
                // List<T> raises no change events, so adding or removing items in place does not
                // refresh bindings. Only assigning a different list does.
                if (object.Equals(_Items, value)) return;

                _Items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        private System.Collections.Generic.List<VM_NavigationList_Item> _Items;
        #endregion

    }

    public class DVM_NavigationList_Item : VM_NavigationList_Item
    {
        /// <summary>
        /// Returns a new sample item on every read.
        /// </summary>
        public static DVM_NavigationList_Item Instance { get { return new DVM_NavigationList_Item(); } }
        /// <summary>
        /// Builds a whole sample item just to hand out its icon view model.
        /// </summary>
        public static VM_IconList_Item Instance_Icon  { get { return new DVM_NavigationList_Item().VM_Icon; } }

        public DVM_NavigationList_Item()
        {
            this.TargetPage = ApplicationPage.APP_Sortiment;
            // IconFont is Duotone, so this icon's IconDuoVisible is Visible and IconFontFamily
            // returns the Duotone family. IconPadding 3 gives a uniform Thickness of 3.
            VM_Icon = new ViewModels.VM_IconList_Item()
            {
                IconColor = C.ABO_LightGreen,
                IconColorDuo = System.Windows.Media.Color.FromRgb(0, 0, 0),
                IconEnum = I.Boxes,
                IconFont = enumFontFamilyType.Duotone,
                IconSize = 20,
                IconPadding = 3,
            };


            TextName = "Sortiment";
            TextTooltip = "Kompetní dostupný sortiment LandaTor s.r.o. Dalteto";
        }
    }
    /// <summary>
    /// Viemode pro polozku na navigacni liste
    /// </summary>
    public class VM_NavigationList_Item : VM_base
    {
        #region Properties
        #region VM_Icon
        /// <summary>
        /// ICON pro polozku v liste
        /// </summary>
        public VM_IconList_Item VM_Icon
        {
            get { return _VM_Icon; }
            set
            {
                if (object.Equals(_VM_Icon, value)) return;

                _VM_Icon = value;
                OnPropertyChanged(nameof(VM_Icon));
            }
        }
        private VM_IconList_Item _VM_Icon;
        #endregion

        #region TextName
        /// <summary>
        /// Textová hodnota polozky
        /// </summary>
        public string TextName
        {
            get { return _TextName; }
            set
            {
                if (string.Equals(_TextName, value, StringComparison.Ordinal)) return;

                _TextName = value;
                OnPropertyChanged(nameof(this.TextName));
            }
        }
        private string _TextName;
        #endregion

        #region TextToolTip
        /// <summary>
        /// Tooltip nad polozkou v horni liste
        /// </summary>
        public string TextTooltip
        {
            get { return _TextTooltip; }
            set
            {
                if (string.Equals(_TextTooltip, value, StringComparison.Ordinal)) return;

                _TextTooltip = value;
                OnPropertyChanged(nameof(TextTooltip));
            }
        }
        private string _TextTooltip;

        #endregion
        #region TargetPage
        /// <summary>
        /// Stránka, na kterou se přejde kliknutím na položku
        /// </summary>
        public ApplicationPage TargetPage
        {
            get { return _TargetPage; }
            set
            {
                if (_TargetPage == value) return;
                
                _TargetPage = value;
                // IsSelected compares against TargetPage, so it must be re-announced whenever the
                // target changes.
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(this.TargetPage));
            }
        }
        private ApplicationPage _TargetPage;
        #endregion

        #region DATA_PRO
        /// <summary>
        /// Staticky aktualni aplikace VM
        /// </summary>
        public E.DATA_PRO_MOD DATA_PRO
        {
            get { return _DATA_PRO; }
            set
            {
                if (_DATA_PRO == value) return;

                _DATA_PRO = value;
                OnPropertyChanged(nameof(DATA_PRO));
            }
        }
        private E.DATA_PRO_MOD _DATA_PRO;
        #endregion

        #region TextFont
        /// <summary>
        /// Font textu polozky
        /// </summary>
        public Landator_FontFamilyType TextFont
        {
            get { return _TextFont; }
            set
            {
                if (_TextFont == value) return;

                _TextFont = value;
                OnPropertyChanged(nameof(TextFont));
            }
        }
        private Landator_FontFamilyType _TextFont;

        #endregion
        #region IsSelected
        /// <summary>
        /// Jestli je položka na aktuálně otevřené stránce
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // This is computed fresh on each read. A page switch does not update bound views
                // until Fire_OnPropertyChanged_IsSelected is called.
                return DI.DI.VM_APP.CurrentPage == this.TargetPage;
            }
        }
        /// <summary>
        /// provede explicitne OnProeprtyChanged na IsSelecte
        /// </summary>
        public void Fire_OnPropertyChanged_IsSelected()
        {
            // Needed because IsSelected has neither a setter nor a backing field that could raise
            // the event itself.
            OnPropertyChanged(nameof(IsSelected));
        }
        #endregion
        #region IconFont
        /// <summary>
        /// Typ fontu ikony Font Awesome
        /// </summary>
        public enumFontFamilyType IconFont
        {
            get { return _EN_IconFont; }
            set
            {
                if (_EN_IconFont == value) return;

                _EN_IconFont = value;
                this.OnPropertyChanged(nameof(this.IconFont));
            }
        }
        private enumFontFamilyType _EN_IconFont;
        #endregion

        #region NavigateCommand
        /// <summary>
        /// Command pro navigateNAction
        /// </summary>
        public ICommand NavigateCommand
        {
            get { return _NavigateCommand; }
            set
            {
                if (object.Equals(_NavigateCommand, value)) return;

                _NavigateCommand = value;
                OnPropertyChanged(nameof(NavigateCommand));
            }
        }
        private ICommand _NavigateCommand;
        #endregion


        #endregion
        public VM_NavigationList_Item()
        {
            // The command is wired once, in the constructor, and each execution starts
            // _GoToCommand.
            NavigateCommand = new RelayCommand(async () => await _GoToCommand());
        }
        #region runCommands
        /// <summary>
        /// Running togle - pro operaci goto
        /// </summary>
        public bool GoToIsRunning
        {
            // Passed to RunCommandAsync in _GoToCommand as a lambda that selects this property.
            get { return _GoToIsRunning; }
            set
            {
                if (_GoToIsRunning == value) return;

                _GoToIsRunning = value;
                OnPropertyChanged(nameof(GoToIsRunning));
            }
        }
        private bool _GoToIsRunning;
        #endregion

        #region methods
        /// <summary>
        /// Command přechod na položku
        /// </summary>
        public async Task _GoToCommand()
        {
            // RunCommandAsync receives a lambda that selects GoToIsRunning, not the flag's current
            // value, along with the async body to run.
            await this.RunCommandAsync(() => GoToIsRunning, async () =>
            {
                // Read once, and the switch below decides on this snapshot.
                ApplicationPage currPage = DI.DI.VM_APP.CurrentPage;

                // pri techto nastalych se zabezpeci, aby se prechod z predchozi strity nestonikal do dalsi
                switch (currPage)
                {
                    // On these five pages the body returns without navigating. The return ends
                    // only the lambda passed to RunCommandAsync.
                    case ApplicationPage.Splash_INTRO:
                    case ApplicationPage.Splash_Verify:
                    case ApplicationPage.Splash_LogIn:
                    case ApplicationPage.Error:
                    case ApplicationPage.APP:
                        return;

                    default:
                        break;
                }


                // CurrentPage is read again here rather than reusing currPage. Clicking the item
                // for the page already shown makes no GoToPage call; for example, the sample item
                // targets APP_Sortiment and does nothing while that page is current.
                if (DI.DI.VM_APP.CurrentPage != this.TargetPage)
                {
                    DI.DI.VM_APP.GoToPage(this.TargetPage);
                }

            });

        }

        public void OpenCustomer()
        {
        }
        #endregion
    }
}
