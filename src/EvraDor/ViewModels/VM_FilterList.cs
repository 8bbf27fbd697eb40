/*
 * View model for one toggleable filter in a filter list. FiltrBit identifies the filter and drives
 * the icon and tooltip, which are read from lookups keyed by that value. Enabled is the on/off
 * state. The FilterToggle command runs _FilterToggle, which flips Enabled, records a marker event
 * for two particular filters when they are switched on, and then asks the assortment singleton to
 * reapply filtering. DVM_FilterList_Item is an enabled sample preset.
 */
using EvraDor.E;
using PRITENIX;
using OS_LandaTor_Dalteto.G;
using System;
using System.Runtime.Intrinsics.X86;

namespace EvraDor.ViewModels
{
    public class VM_FilterList_Item : VM_base
    {
        #region Filter_bit
        /// <summary>
        /// Starts at B11_vkosiku, so a new item shows that filter's icon and tooltip until FiltrBit
        /// is set.
        /// </summary>
        private FilterBits _FiltrBit = FilterBits.B11_vkosiku;
        public FilterBits FiltrBit
        {
            get { return _FiltrBit; }
            set
            {
                if (_FiltrBit != value)
                {
                    _FiltrBit = value;
                    // filter in bit format
                    OnPropertyChanged("MainIcon");
                    OnPropertyChanged("ToolTip");
                    OnPropertyChanged(nameof(FiltrBit));
                }
            }
        }


        /// <summary>
        /// Computed from FiltrBit on every read, so the FiltrBit setter raises the MainIcon and
        /// ToolTip notices as well.
        /// </summary>
        public VM_IconList_Item MainIcon
        {
            get { return C.FilterBitToVMIcon[this.FiltrBit]; }
        }

        public string ToolTip
        {
            get { return C.FilterBitToToolTip[this.FiltrBit]; }
        }


        #endregion

        #region Enabled
        private bool _Enabled;
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }
        #endregion

        #region FilterToggle
        private System.Windows.Input.ICommand _FilterToggleCommand;
        public System.Windows.Input.ICommand FilterToggle
        {
            get { return _FilterToggleCommand; }
            set
            {
                if (_FilterToggleCommand != value)
                {
                    _FilterToggleCommand = value;
                    OnPropertyChanged(nameof(FilterToggle));
                }
            }
        }
        #endregion

        public VM_FilterList_Item()
        {
            this.FilterToggle = new RelayCommand(async () => await _FilterToggle());
        }

        public async System.Threading.Tasks.Task _FilterToggle()
        {
            // Enabled is flipped before SORTIMENT_SetFilter runs, so the filter pass sees the new
            // state. The marker events fire only when a filter is switched on, while
            // SORTIMENT_SetFilter runs in both directions.
            this.Enabled = !this.Enabled;
            if (this.Enabled)
            {
                if (FiltrBit == FilterBits.B53_TOP20)
                {
                    // Marke click Filtr TOP20

                    EvraDor.G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK Filtr Top20");
                }
                else if (FiltrBit == FilterBits.B09_Prirodni)
                {
                    // Marke click Filtr Přírodní

                    EvraDor.G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK Filtr Přírodní");
                }

            }
            EvraDor.DI.DI.VM_APP_Sortiment_SINGLETON.SORTIMENT_SetFilter();
        }

    }
    public class DVM_FilterList_Item : VM_FilterList_Item
    {
        #region Instance
        public static DVM_FilterList_Item Instance => new DVM_FilterList_Item();
        #endregion

        public DVM_FilterList_Item()
        {

            this.FiltrBit = FilterBits.B08_chemicky;
            this.Enabled = true;
        }

    }

}
