/*
 * Holds the display state of one icon (glyph, font weight, colours, size, padding, spin flag and
 * an optional tooltip description) and raises a change notification for each value. The font
 * weight picks one of five shared font families, which are loaded once from the application's
 * Fonts resource folder. IconFontFamily and IconDuoVisible are computed from that weight, so the
 * IconFont setter notifies those names as well as its own. IconThickness is computed from
 * IconPadding in the same way, and that setter notifies it too. Every setter returns early when
 * the new value equals the current one, so an assignment that changes nothing raises no event.
 */
using PRITENIX;
using System;
using System.ComponentModel;
using OS_LandaTor_Dalteto.G;

namespace EvraDor.ViewModels
{
    public class VM_IconList_Item : VM_base
    {
        #region FontFamilies
        /// <summary>
        /// These five static families are shared by every instance, so all items return the same
        /// FontFamily objects instead of loading fonts per item. Each one is looked up by family
        /// name under the application pack URI base.
        /// </summary>
        private static System.Windows.Media.FontFamily Solid = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Font Awesome 5 Pro Solid");
        private static System.Windows.Media.FontFamily Regular = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Font Awesome 5 Pro Regular");
        private static System.Windows.Media.FontFamily Light = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Font Awesome 5 Pro Light");
        private static System.Windows.Media.FontFamily Duotone = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Font Awesome 5 Duotone Solid");
        private static System.Windows.Media.FontFamily Brand = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Font Awesome 5 Brands Regular");
        #endregion
        #region Icon
        #region Properties
        /// <summary>
        /// Font Awesome ikonka z enumeratoru
        /// </summary>
        public I IconEnum
        {
            get { return _IconEnum; }
            set
            {
                // The equality guard means a binding that writes back the same glyph does not
                // cause another notification round trip.
                if (_IconEnum == value) return;

                _IconEnum = value;
                OnPropertyChanged(nameof(IconEnum));
            }
        }
        private I _IconEnum;
        /// <summary>
        /// Font Awesome typ fontu - tloustnuti ikony
        /// </summary>
        public enumFontFamilyType IconFont
        {
            get { return _IconFont; }
            set
            {
                if (_IconFont == value) return;

                _IconFont = value;
                // IconDuoVisible and IconFontFamily have no setters and are computed from
                // IconFont. They must be notified here, or bound views would keep the old font and
                // the old second-layer visibility.
                OnPropertyChanged(nameof(IconDuoVisible));
                OnPropertyChanged(nameof(IconFontFamily));
                OnPropertyChanged(nameof(IconFont));
            }
        }
        private enumFontFamilyType _IconFont;
        /// <summary>
        /// Barva ikony
        /// </summary>
        public System.Windows.Media.Color IconColor
        {
            get { return _IconColor; }
            set
            {
                // Color is a struct whose Equals compares the channel values, so assigning an
                // equal colour raises nothing, even when it is a different variable.
                if (System.Windows.Media.Color.Equals(_IconColor,value)) return;

                _IconColor = value;
                OnPropertyChanged(nameof(IconColor));
            }
        }
        private System.Windows.Media.Color _IconColor;
        /// <summary>
        /// Duo ikona - barva 2 ikony na pozadí (ikony duo mají ikony ve dvou barvách)
        /// </summary>
        public System.Windows.Media.Color IconColorDuo
        {
            get { return _IconColorDuo; }
            set
            {
                // This colour is read alongside IconDuoVisible, which is Visible only when
                // IconFont is Duotone.
                if (System.Windows.Media.Color.Equals(_IconColorDuo, value)) return;

                _IconColorDuo = value;
                OnPropertyChanged(nameof(IconColorDuo));
            }
        }
        private System.Windows.Media.Color _IconColorDuo;
        /// <summary>
        /// Barva pozadí ikony
        /// </summary>
        public System.Windows.Media.Color IconColorBg
        {
            get { return _IconColorBg; }
            set
            {
                if (System.Windows.Media.Color.Equals(_IconColorBg, value)) return;

                _IconColorBg = value;
                OnPropertyChanged(nameof(IconColorBg));
            }
        }
        private System.Windows.Media.Color _IconColorBg;
        /// <summary>
        /// Velikost ikony v pixelech
        /// </summary>
        public int IconSize
        {
            get { return _IconSize; }
            set
            {
                if (_IconSize == value) return;

                _IconSize = value;
                OnPropertyChanged(nameof(IconSize));
            }
        }
        private int _IconSize;
        /// <summary>
        /// Tloušťka grafické ikony - padding je tedy od pravého okraje, musí se vzít polovina hodnoty velikosti ikony, jako celkova velikost
        /// </summary>
        public int IconPadding
        {
            get { return _IconPadding; }
            set
            {
                if (_IconPadding == value) return;

                _IconPadding = value;
                // IconThickness is computed from IconPadding, so it is notified as well. For
                // example, padding 3 yields a Thickness of 3 on all four sides.
                OnPropertyChanged(nameof(IconThickness));
                OnPropertyChanged(nameof(IconPadding));
            }
        }
        private int _IconPadding;
        /// <summary>
        /// Sdílený viewmodel v aplikaci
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
        /// <summary>
        /// Animace ikonky, která probíhá u tlačítka
        /// </summary>
        public bool IsSpinning
        {
            get { return _IsSpinning; }
            set
            {
                if (_IsSpinning == value) return;

                _IsSpinning = value;
                OnPropertyChanged(nameof(IsSpinning));
            }
        }
        private bool _IsSpinning;
        #endregion
        #region Pomocne hodnoty

        public System.Windows.Visibility IconDuoVisible
        {
            get
            {
                // Hidden keeps the element's layout space while it is not drawn. Collapsed would
                // remove that space.
                if (enumFontFamilyType.Duotone == IconFont)
                {                    
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Hidden;
            }
        }
        /// <summary>
        /// Font family pro ikonku v Aplikaci
        /// </summary>
        public System.Windows.Media.FontFamily IconFontFamily
        {
            // The value is resolved on every read through getFont and has no backing field. Views
            // learn of a change only through the notification raised by the IconFont setter.
            get { return getFont(); }
        }
        /// <summary>
        /// Aktuální tloušťka grafické ikony
        /// </summary>
        public System.Windows.Thickness IconThickness
        {
            get
            {
                // This builds a uniform thickness, using the same padding value for left, top,
                // right and bottom.
                return new System.Windows.Thickness(this.IconPadding);
            }
        }
        #endregion
        #endregion
        #region Description
        /// <summary>
        /// Je popis v tooltipu viditelný?
        /// </summary>
        public System.Windows.Visibility IconIsDescriptionVisible
        {
            get { return _EN_IsDesriptionVisible; }
            set
            {
                if (_EN_IsDesriptionVisible == value) return;

                _EN_IsDesriptionVisible = value;
                OnPropertyChanged(nameof(IconIsDescriptionVisible));
            }
        }
        /// <summary>
        /// The description starts Collapsed, so it takes no layout space until a caller sets it
        /// Visible.
        /// </summary>
        private System.Windows.Visibility _EN_IsDesriptionVisible = System.Windows.Visibility.Collapsed;

        public string IconDescription
        {
            get { return _EN_Description; }
            set
            {
                // The ordinal comparison treats null and "" as different, so changing from the
                // initial "" to null does raise a notification.
                if (string.Equals(_EN_Description, value, StringComparison.Ordinal)) return;

                _EN_Description = value;
                OnPropertyChanged(nameof(IconDescription));
            }
        }
        /// <summary>
        /// Initialised to "" so that an item whose description was never set exposes an empty
        /// string rather than null.
        /// </summary>
        private string _EN_Description = "";
        #endregion
        /// <summary>
        /// The constructor sets nothing. IconSize and IconPadding start at 0, all three colours are
        /// the default Color with every channel 0, and IconFont starts at the enum's zero value.
        /// </summary>
        public VM_IconList_Item()
        {

        }
        #region Privates
        /// <summary>
        /// Maps the current IconFont to the matching static family. Any enum value outside the five
        /// handled cases throws, so reading IconFontFamily fails for such a value.
        /// </summary>
        private System.Windows.Media.FontFamily getFont()
        {
            switch (IconFont)
            {
                case enumFontFamilyType.Solid:
                    return Solid;
                case enumFontFamilyType.Regular:
                    return Regular;
                case enumFontFamilyType.Light:
                    return Light;
                case enumFontFamilyType.Duotone:
                    return Duotone;
                case enumFontFamilyType.Brand:
                    return Brand;
                default:
                    throw new Exception("Neznamy font");
            }
        }
        #endregion
    }
}
