/*
 * Icon view models for lists. VM_IconList holds a list of VM_IconList_Item, and DVM_IconList fills
 * it with five sample icons in different font families. DVM_IconList_Item builds single preset
 * icons, with the preset chosen by an integer passed to its constructor. Each of its static
 * Instance properties returns a new object for one preset, so callers never share a common icon
 * object.
 */
using PRITENIX;
using OS_LandaTor_Dalteto.G;
using System.Collections.Generic;
using System.Windows.Media;


namespace EvraDor.ViewModels
{


    public class VM_IconList : VM_base
    {
        #region Icons
        private List<VM_IconList_Item> _Icons;
        public List<VM_IconList_Item> Icons
        {
            get { return _Icons; }
            set
            {
                // This is a reference check, because List does not override Equals. Only assigning
                // another list raises the Icons notice.
                if (!Equals(_Icons, value))
                {
                    _Icons = value;
                    OnPropertyChanged("Icons");
                }
            }
        }


        #endregion
    }

    public class DVM_IconList : VM_IconList
    {
        #region Instance
        public static DVM_IconList Instance => new DVM_IconList();
        #endregion

        public DVM_IconList()
        {
            this.Icons = new List<VM_IconList_Item>() {
                new VM_IconList_Item(){IconColor = C.ABO_Color_BASE_RED, IconColorDuo = C.ABO_Color_BASE_ORANGE, IconEnum= I.Exclamation, IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Duotone,IconSize = 15,IconPadding =2},
                new VM_IconList_Item(){IconColor = C.ABO_Color_BASE_DARKGREEN, IconColorDuo = C.ABO_LightGreen, IconEnum= I.Leaf, IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Solid,IconSize = 15,IconPadding =2},
                new VM_IconList_Item(){IconColor = System.Windows.Media.Color.FromRgb(255,20,60), IconColorDuo = System.Windows.Media.Color.FromRgb(255,255,10), IconEnum= I.Abacus, IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Regular,IconSize = 15,IconPadding =2},
                new VM_IconList_Item(){IconColor = System.Windows.Media.Color.FromRgb(255,20,60), IconColorDuo = System.Windows.Media.Color.FromRgb(255,255,10), IconEnum= I.Abacus, IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Light,IconSize = 15,IconPadding =2},
                new VM_IconList_Item(){IconColor = System.Windows.Media.Color.FromRgb(80,154,60), IconColorDuo = System.Windows.Media.Color.FromRgb(200,20,205), IconEnum= I.Bug, IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Duotone,IconSize = 15,IconPadding =2}

            };

        }
    }
    public class DVM_IconList_Item : VM_IconList_Item
    {
        #region Instance

        /// <summary>
        /// Instance maps to preset 0, and ToggleOn, ToggleOff, Chemical and Spinner map to presets
        /// 2, 3, 4 and 5. No property uses preset 1.
        /// </summary>
        public static DVM_IconList_Item Instance
        {

            get
            {
                return new DVM_IconList_Item(0);
            }
        }
        public static DVM_IconList_Item Instance_Filter_ToggleOn
        {

            get
            {
                return new DVM_IconList_Item(2);
            }
        }
        public static DVM_IconList_Item Instance_Filter_ToggleOff
        {

            get
            {
                return new DVM_IconList_Item(3);
            }
        }
        public static DVM_IconList_Item Instance_Filter_Chemical
        {

            get
            {
                return new DVM_IconList_Item(4);
            }
        }
        public static DVM_IconList_Item Instance_Filter_Spinner
        {

            get
            {
                return new DVM_IconList_Item(5);
            }
        }

        #endregion



        /// <summary>
        /// The integer only selects a switch case. Case 1 and any value outside 0 to 5 set nothing,
        /// leaving every icon property at the VM_IconList_Item defaults.
        /// </summary>
        public DVM_IconList_Item(int i)
        {
            switch (i)
            {
                // Preset 0 is the only one that sets IconColorBg and uses size 30. Presets 2 to 5
                // use size 18 with no padding.
                case 0:
                    this.IconColor = Color.FromRgb(255, 20, 60);
                    this.IconColorDuo = Color.FromRgb(255, 255, 10);
                    this.IconColorBg = Color.FromRgb(0, 20, 255);
                    this.IconEnum = I.Abacus;
                    this.IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Duotone;
                    this.IconSize = 30;
                    this.IconPadding = 2;
                    break;
                case 1:
                    break;

                case 2:
                    this.IconColor = C.ABO_LightGreen;
                    this.IconColorDuo = C.ABO_Color_BASE_DARKGREEN;
                    this.IconEnum = I.ToggleOn;
                    this.IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Duotone;
                    this.IconSize = 18;
                    this.IconPadding = 0;
                    break;

                case 3:
                    this.IconColor = OS_LandaTor_Dalteto.G.C.MMU_Grey_dark;
                    this.IconColorDuo = OS_LandaTor_Dalteto.G.C.MMU_Grey_light;
                    this.IconEnum = I.ToggleOff;
                    this.IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Duotone;
                    this.IconSize = 18;
                    this.IconPadding = 0;
                    break;
                // Copies the icon and both colours from the entry for FilterBits.B08_chemicky, so
                // this preset follows that entry. Only the font, size and padding are fixed here.
                // The lookup is indexed again for each copied value.
                case 4:

                    this.IconColor = C.FilterBitToVMIcon[EvraDor.E.FilterBits.B08_chemicky].IconColor;
                    this.IconColorDuo = C.FilterBitToVMIcon[EvraDor.E.FilterBits.B08_chemicky].IconColorDuo; ;
                    this.IconEnum = C.FilterBitToVMIcon[EvraDor.E.FilterBits.B08_chemicky].IconEnum;
                    this.IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Duotone;
                    this.IconSize = 18;
                    this.IconPadding = 0;
                    break;


                // Takes only the colours from the B08_chemicky entry, uses the Spinner icon
                // instead and sets IsSpinning. The result is a spinner drawn in the chemical
                // filter's colours.
                case 5:
                    this.IconColor = C.FilterBitToVMIcon[EvraDor.E.FilterBits.B08_chemicky].IconColor;
                    this.IconColorDuo = C.FilterBitToVMIcon[EvraDor.E.FilterBits.B08_chemicky].IconColorDuo; ;

                    this.IconEnum = I.Spinner;
                    this.IconFont = OS_LandaTor_Dalteto.G.enumFontFamilyType.Duotone;
                    this.IconSize = 18;
                    this.IconPadding = 0;
                    this.IsSpinning = true;
                    break;
                default:
                    break;
            }
        }

    }
}
