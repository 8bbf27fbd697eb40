/*
 * Maps a QuantityZone to one of the Icon_Mikro_ members of OS_LandaTor_Dalteto.G.C. unknow and
 * Zero each get their own icon, LVL1, LVL2 and LVL3Plus all share Icon_Mikro_LessThanOrEqual, and
 * Max gets Icon_Mikro_GreaterThan.
 */
using LandaTor_Dalteto.G;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor
{
    public class QuantityZoneToQuantityIconConverter : BaseValueConverter<QuantityZoneToQuantityIconConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The value is unboxed directly, so null throws. A number outside the named zones
            // reaches default, which returns Visibility.Collapsed instead of an icon.
            switch ((QuantityZone)value)
            {
                case QuantityZone.unknow:
                    return OS_LandaTor_Dalteto.G.C.Icon_Mikro_Unknow;
                case QuantityZone.Zero:
                    return OS_LandaTor_Dalteto.G.C.Icon_Mikro_Equals;
                case QuantityZone.LVL1:
                    return OS_LandaTor_Dalteto.G.C.Icon_Mikro_LessThanOrEqual;
                case QuantityZone.LVL2:
                    return OS_LandaTor_Dalteto.G.C.Icon_Mikro_LessThanOrEqual;
                case QuantityZone.LVL3Plus:
                    return OS_LandaTor_Dalteto.G.C.Icon_Mikro_LessThanOrEqual;
                case QuantityZone.Max:
                    return OS_LandaTor_Dalteto.G.C.Icon_Mikro_GreaterThan;
                default:
                    return System.Windows.Visibility.Collapsed;
            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
