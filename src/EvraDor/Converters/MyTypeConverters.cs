/*
 * One-way WPF value converters, each deriving from BaseValueConverter and keeping no mutable
 * state. One group maps a bool to a Visibility chosen by a DATA_PRO_MOD parameter, or to an order
 * brush whose colours swap when any parameter is given. A family of converters turns a
 * CategoryStyle into background, border brush, font size, foreground, margin, padding and width,
 * graded by its L1, L2 and L3 levels and by selection. Three converters format a DateTime and
 * treat DateTime.MinValue as empty, and one builds a string of icons from the set bits of a
 * BitArray, using C.FilterBitToIcon and U.AsHexString. Every ConvertBack throws
 * NotImplementedException.
 */
using EvraDor.E;
using OS_LandaTor_Dalteto.G;
using PRITENIX;
using System;
using System.Collections;
using System.Globalization;
using System.Runtime;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace EvraDor
{
    /// <summary>
    /// Return visibility based on parameter of type DATA_PRO_MOD
    /// </summary>
    public class IsKatalogWithDATAMOD_TO_VisiblityColapsedConverter : BaseValueConverter<IsKatalogWithDATAMOD_TO_VisiblityColapsedConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // JEN_STANDART,JEN_AKCE,KDYZ_JE_UZ_DATOVY_A_JE_AKCE_TAK_AKCE_DATUM,VYPNUTO,KDYZ_STANDART_TAK_VYKRICNIK


            if (parameter is null)  
            { parameter = DATA_PRO_MOD.JEN_STANDART; }

            // A missing parameter has already fallen back to JEN_STANDART above. A parameter of
            // any other type, such as a string, makes this unboxing cast throw.
            DATA_PRO_MOD enm_parameter = (DATA_PRO_MOD)parameter;

            // The value must be a boxed bool; a null value throws on this cast.
            bool bIsKatalog = (bool)value;
            
            // Both branches map the parameter in the same way: JEN_STANDART and JEN_AKCE give
            // Visible, and every other member, KDYZ_STANDART_TAK_VYKRICNIK included, gives
            // Collapsed. The result therefore depends only on the parameter, whatever bIsKatalog
            // holds.
            if (bIsKatalog)
            { 
                switch (enm_parameter)  // Use a switch statement to determine the visibility based on the parameter.
                {
                         case DATA_PRO_MOD.JEN_STANDART:
                        case DATA_PRO_MOD.JEN_AKCE:
                        return Visibility.Visible;

                    case DATA_PRO_MOD.KDYZ_STANDART_TAK_VYKRICNIK:
                    default:
                        return Visibility.Collapsed;
                }
            }
            else
            {
                switch (enm_parameter)  // Use a switch statement to determine the visibility based on the parameter.
                {
                    case DATA_PRO_MOD.JEN_STANDART:
                    case DATA_PRO_MOD.JEN_AKCE:
                        return Visibility.Visible;

                    case DATA_PRO_MOD.KDYZ_STANDART_TAK_VYKRICNIK:
                    default:
                        return Visibility.Collapsed;
                }
            }





        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }



    /// <summary>
    /// Return Brush based on Ordered/Not ordered Bool
    /// </summary>
    public class BooleanToOrderForegroundConverter : BaseValueConverter<BooleanToOrderForegroundConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter, false gives the light grey brush and true the dark green one. Any
            // non-null parameter swaps them, whatever its value, in the branch marked for MMU, so
            // passing false or 0 as the parameter still inverts the result.
            if (parameter is null)
            {

                // The value must be a boxed bool; null throws on this cast in either branch.
                if (((bool)value) == false)
                {
                    return C.MMU_Brush_GreyLight;

                }
                else 
                {
                    return C.ABO_BRUSH_BASE_DARKGREEN;

                }
            }
            else
            {// FOR MMU

                if (((bool)value) == false)
                {
                    return C.ABO_BRUSH_BASE_DARKGREEN;

                }
                else 
                {
                    return C.MMU_Brush_GreyLight;
                }
            
            
            
            }

        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Return proper Background Color based on CaregoryStyle
    /// </summary>
    public class CategoryStyleToBackgroundConverter : BaseValueConverter<CategoryStyleToBackgroundConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Selected L1 rows get a strong base colour: red for vyprodej, orange for Top and dark
            // green for Reg. Unselected Top and vyprodej share one light tone, and Reg has its own
            // light tone. L2 and L3 are white, or light pink when selected. Any value outside
            // these cases gives red, and each call returns a new SolidColorBrush.
            switch ((CategoryStyle)value)
            {
                case CategoryStyle.L1_vyprodej_selected:
                    return new SolidColorBrush(C.ABO_Color_BASE_RED);
                case CategoryStyle.L1_Top_selected:
                    return new SolidColorBrush(C.ABO_Color_BASE_ORANGE);

                case CategoryStyle.L1_Top:
                case CategoryStyle.L1_vyprodej:
                    return new SolidColorBrush(C.ABO_StromAkceLight);

                case CategoryStyle.L1_Reg_selected:
                    return new SolidColorBrush(C.ABO_Color_BASE_DARKGREEN);
                case CategoryStyle.L1_Reg:
                    return new SolidColorBrush(C.ABO_StromLight);
                case CategoryStyle.L2:
                    return new SolidColorBrush(Colors.White);
                case CategoryStyle.L2_selected:
                    return new SolidColorBrush(C.ABO_LightPink);
                case CategoryStyle.L3:
                    return new SolidColorBrush(Colors.White);
                case CategoryStyle.L3_selected:
                    return new SolidColorBrush(C.ABO_LightPink);


                default:
                    return new SolidColorBrush(Colors.Red);


            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
    /// <summary>
    /// Return proper BorderBrush based on CaregoryStyle
    /// </summary>
    public class CategoryStyleToBorderBrushConverter : BaseValueConverter<CategoryStyleToBorderBrushConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The borders follow the backgrounds. Selected Top and vyprodej take the dark tree
            // tone, unselected ones the light tone, and Reg has its own dark and light pair. L2
            // and L3 are light yellow, or dark green when selected, and any unmapped value is red.
            switch ((CategoryStyle)value)
            {
                case CategoryStyle.L1_Top_selected:
                case CategoryStyle.L1_vyprodej_selected:
                    return new SolidColorBrush(C.ABO_StromAkceDark);
                case CategoryStyle.L1_Top:
                case CategoryStyle.L1_vyprodej:
                    return new SolidColorBrush(C.ABO_StromAkceLight);
                case CategoryStyle.L1_Reg_selected:
                    return new SolidColorBrush(C.ABO_StromDark);
                case CategoryStyle.L1_Reg:
                    return new SolidColorBrush(C.ABO_StromLight);
                case CategoryStyle.L2:
                    return new SolidColorBrush(C.ABO_Color_BASE_LIGHTYELLOW);
                case CategoryStyle.L2_selected:
                    return new SolidColorBrush(C.ABO_Color_BASE_DARKGREEN);
                case CategoryStyle.L3:
                    return new SolidColorBrush(C.ABO_Color_BASE_LIGHTYELLOW);
                case CategoryStyle.L3_selected:
                    return new SolidColorBrush(C.ABO_Color_BASE_DARKGREEN);

                default:
                    return new SolidColorBrush(Colors.Red);

            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
    /// <summary>
    /// Return proper FontSize based on CaregoryStyle
    /// </summary>
    public class CategoryStyleToFontSizeConverter : BaseValueConverter<CategoryStyleToFontSizeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // All L1 styles yield 15, L2 yields 12 and L3 yields 10, each boxed as an int, so
            // selection never changes the size. For any other value, UnsetValue makes the binding
            // use its FallbackValue or the target's default.
            switch ((CategoryStyle)value)
            {
                case CategoryStyle.L1_Top_selected:
                case CategoryStyle.L1_vyprodej_selected:
                    return 15;
                case CategoryStyle.L1_Top:
                case CategoryStyle.L1_vyprodej:
                    return 15;
                case CategoryStyle.L1_Reg_selected:
                    return 15;
                case CategoryStyle.L1_Reg:
                    return 15;
                case CategoryStyle.L2:
                    return 12;
                case CategoryStyle.L2_selected:
                    return 12;
                case CategoryStyle.L3:
                    return 10;
                case CategoryStyle.L3_selected:
                    return 10;

                default:
                    return DependencyProperty.UnsetValue;

            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
    /// <summary>
    /// Return proper Foreground based on CaregoryStyle
    /// </summary>
    public class CategoryStyleToForegroundConverter : BaseValueConverter<CategoryStyleToForegroundConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the three selected L1 styles get white text. Unselected L1 vyprodej is red, and
            // every other value is black, unmapped ones included.
            switch ((CategoryStyle)value)
            {
                case CategoryStyle.L1_Top_selected:
                case CategoryStyle.L1_vyprodej_selected:
                case CategoryStyle.L1_Reg_selected:
                    return C.ABO_Brush_White;
                case CategoryStyle.L1_Top:
                    return C.ABO_Brush_Black;
                case CategoryStyle.L1_vyprodej:
                    return C.ABO_BRUSH_BASE_RED;
                case CategoryStyle.L1_Reg:
                    return C.ABO_Brush_Black;
                case CategoryStyle.L2:
                    return C.ABO_Brush_Black;
                case CategoryStyle.L2_selected:
                    return C.ABO_Brush_Black;
                case CategoryStyle.L3:
                    return C.ABO_Brush_Black;
                case CategoryStyle.L3_selected:
                    return C.ABO_Brush_Black;

                default:
                    return C.ABO_Brush_Black;

            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
    /// <summary>
    /// Return proper Margin based on CaregoryStyle
    /// </summary>
    public class CategoryStyleToMarginConverter : BaseValueConverter<CategoryStyleToMarginConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The left margin indents by level, 0 for L1, 19 for L2 and 38 for L3, with top and
            // bottom spacing of 2, 1 and 0. L3_selected alone adds 1 above and below, so a
            // selected L3 row is 2 units taller than an unselected one.
            switch ((CategoryStyle)value)
            {
                case CategoryStyle.L1_Top_selected:
                case CategoryStyle.L1_vyprodej_selected:
                    return new Thickness(0, 2, 0, 2);
                case CategoryStyle.L1_Top:
                case CategoryStyle.L1_vyprodej:
                    return new Thickness(0, 2, 0, 2);
                case CategoryStyle.L1_Reg_selected:
                    return new Thickness(0, 2, 0, 2);
                case CategoryStyle.L1_Reg:
                    return new Thickness(0, 2, 0, 2);
                case CategoryStyle.L2:
                    return new Thickness(19, 1, 0, 1);
                case CategoryStyle.L2_selected:
                    return new Thickness(19, 1, 0, 1);
                case CategoryStyle.L3:
                    return new Thickness(38, 0, 0, 0);
                case CategoryStyle.L3_selected:
                    return new Thickness(38, 1, 0, 1);

                default:
                    // Unlike the other CategoryStyle converters here, an unmapped value throws
                    // instead of returning a fallback, which surfaces during binding.
                    throw new Exception("CategoryStyleToMarginConverter: Nedefinovaná hodnota L1/L2/L3 ") ;

            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
    /// <summary>
    /// Return proper Padding based on CaregoryStyle
    /// </summary>
    public class CategoryStyleToPaddingConverter : BaseValueConverter<CategoryStyleToPaddingConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a single int for each level (7 for L1, 5 for L2, 2 for L3) rather than a
            // Thickness, and selection makes no difference. Any other value gives UnsetValue.
            switch ((CategoryStyle)value)
            {
                case CategoryStyle.L1_Top_selected:
                case CategoryStyle.L1_vyprodej_selected:
                    return 7;
                case CategoryStyle.L1_Top:
                case CategoryStyle.L1_vyprodej:
                    return 7;
                case CategoryStyle.L1_Reg_selected:
                    return 7;
                case CategoryStyle.L1_Reg:
                    return 7;
                case CategoryStyle.L2:
                    return 5;
                case CategoryStyle.L2_selected:
                    return 5;
                case CategoryStyle.L3:
                    return 2;
                case CategoryStyle.L3_selected:
                    return 2;

                default:
                    return DependencyProperty.UnsetValue;

            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
    /// <summary>
    /// Return proper WIDTH based on CaregoryStyle
    /// </summary>
    public class CategoryStyleToWidthConverter : BaseValueConverter<CategoryStyleToWidthConverter>
    {
        /// <summary>
        /// Width of an L1 item. Each deeper level subtracts 20, so L2 gets 165 and L3 gets 145.
        /// </summary>
        const int intBaseWidth = 185;
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            switch ((CategoryStyle)value)
            {
                case CategoryStyle.L1_Top_selected:
                case CategoryStyle.L1_Top:
                case CategoryStyle.L1_vyprodej_selected:
                case CategoryStyle.L1_vyprodej:
                case CategoryStyle.L1_Reg_selected:
                case CategoryStyle.L1_Reg:
                    return intBaseWidth;

                case CategoryStyle.L2:
                case CategoryStyle.L2_selected:
                    return (intBaseWidth - 20); // -20

                case CategoryStyle.L3:
                case CategoryStyle.L3_selected:
                    return (intBaseWidth - 40); // -40

                // An unmapped value falls back to the L1 width rather than to UnsetValue.
                default:
                    return intBaseWidth;

            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }




    /// <summary>
    /// Převod data na string ve formátu dd.MM.yyyy, prázdné datum jako ""
    /// </summary>
    public class DateTimeToDDMMYYYYString : BaseValueConverter<DateTimeToDDMMYYYYString>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // DateTime.MinValue stands for no date and is shown as an empty string. A null value
            // or one of another type throws on this cast.
            if ((DateTime)value == DateTime.MinValue)
            { return ""; };

            // The custom format pads day and month to two digits and uses literal dots, so the
            // output has the same digit layout in every culture.
            return ((DateTime)value).ToString("dd.MM.yyyy");

        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    ///  Převod data na string ve formátu dd.MM.yyyy, prázdné datum jako "?"
    /// </summary>
    public class DateTimeToDDMMYYYYString_emptyquestion : BaseValueConverter<DateTimeToDDMMYYYYString_emptyquestion>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same as DateTimeToDDMMYYYYString, except that an empty date shows a question mark,
            // so it stays visible in the UI.
            if ((DateTime)value == DateTime.MinValue)
            { return "?"; };

            return ((DateTime)value).ToString("dd.MM.yyyy");

        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


    public class DateTimeToStringConverter : BaseValueConverter<DateTimeToStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((DateTime)value == DateTime.MinValue)
            { return ""; };

            // MMMM writes the full month name in the current thread culture, not in the culture
            // argument passed in. The day is not zero-padded, and the dot comes straight after it
            // with no space.
            return ((DateTime)value).ToString("d.MMMM yyyy");

        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


    public class BitArrayToStringConverter : BaseValueConverter<BitArrayToStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            EvraDor.E.FilterBits enm_OnlyThisBit= FilterBits.NoN;
            bool boo_OnlyOneBit = false;

            // A non-null parameter, which must be a boxed FilterBits, limits the output to that
            // one bit. Without a parameter, every bit listed below is checked.
            if (!Object.Equals(parameter, null))
            {
                boo_OnlyOneBit=true;
                enm_OnlyThisBit = (FilterBits)parameter ;
            }


            // Each bit is read at the index given by its FilterBits numeric value, so the BitArray
            // must be longer than every index checked below, or the indexer throws.
            BitArray bits = (BitArray)value;
            string strResult ="";

            // Icons are appended in a fixed order from B00 to B10, and the parameter never changes
            // that order. With the parameter B05_podpora_tisk, only that icon can appear, or
            // nothing if the bit is clear. FilterBits.NoN matches none of these tests and always
            // yields an empty string.
            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B00_cenova_akce)
            { if (bits[(int)FilterBits.B00_cenova_akce]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B00_cenova_akce]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B01)
            { if (bits[(int)FilterBits.B01]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B01]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B02)
            { if (bits[(int)FilterBits.B02]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B02]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B03)
            { if (bits[(int)FilterBits.B03]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B03]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B04)
            { if (bits[(int)FilterBits.B04]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B04]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B05_podpora_tisk)
            { if (bits[(int)FilterBits.B05_podpora_tisk]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B05_podpora_tisk]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B06_podpora_tv)
            { if (bits[(int)FilterBits.B06_podpora_tv]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B06_podpora_tv]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B07_bezprodavace)
            { if (bits[(int)FilterBits.B07_bezprodavace]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B07_bezprodavace]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B08_chemicky)
            { if (bits[(int)FilterBits.B08_chemicky]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B08_chemicky]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B09_Prirodni)
            { if (bits[(int)FilterBits.B09_Prirodni]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B09_Prirodni]); } }

            if (!boo_OnlyOneBit || enm_OnlyThisBit == FilterBits.B10)
            { if (bits[(int)FilterBits.B10]) { strResult += U.AsHexString(C.FilterBitToIcon[FilterBits.B10]); } }

            // The result is empty when no checked bit is set.
            return strResult;
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
