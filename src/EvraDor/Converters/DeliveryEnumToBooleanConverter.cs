/*
 * Lets several radio buttons bind to one SalesOrderDelivery value, with each button passing its
 * own enum member as the converter parameter.
 */
using System;
using System.Windows.Data;
using MelriRex.HUB;

namespace EvraDor
{
    public class DeliveryEnumToBooleanConverter : BaseValueConverter<DeliveryEnumToBooleanConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A button is checked when the bound value equals its member.
            return (SalesOrderDelivery)parameter == (SalesOrderDelivery)value;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A checked button writes its member back; unchecking returns Binding.DoNothing, so
            // clearing a button does not overwrite the source.
            return ((bool)value == true) ? parameter : Binding.DoNothing;
        }
    }
}
