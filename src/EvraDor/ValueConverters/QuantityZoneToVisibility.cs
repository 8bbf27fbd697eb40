/*
 * Shows an element only for QuantityZone.Max and collapses it for every other zone, including
 * numbers outside the named members.
 */
using LandaTor_Dalteto.G;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor
{
    public class QuantityZoneToGreaterThanVisiblityGoneConverter : BaseValueConverter<QuantityZoneToGreaterThanVisiblityGoneConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // unknow, Zero, LVL1, LVL2 and LVL3Plus each give the same Collapsed result as
            // default, so only the Max case changes the output. A null value fails the unbox and
            // throws.
            switch ((QuantityZone)value)
            {
                case QuantityZone.unknow:
                    return System.Windows.Visibility.Collapsed;
                case QuantityZone.Zero:
                    return System.Windows.Visibility.Collapsed;
                case QuantityZone.LVL1:
                    return System.Windows.Visibility.Collapsed;
                case QuantityZone.LVL2:
                    return System.Windows.Visibility.Collapsed;
                case QuantityZone.LVL3Plus:
                    return System.Windows.Visibility.Collapsed;
                case QuantityZone.Max:
                    return System.Windows.Visibility.Visible;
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
