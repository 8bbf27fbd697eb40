/*
 * Looks up a SalesOrderStatus in the SalesOrderStatusToIcon dictionary and returns the entry as
 * converted by U.AsHexString.
 */
using EvraDor.E;
using OS_LandaTor_Dalteto.G;
using System;

namespace EvraDor
{
    public class OrderStatusToIconCodeConverter : BaseValueConverter<OrderStatusToIconCodeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {


            // A status with no entry throws instead of returning a placeholder, so every status
            // that reaches this converter needs a dictionary entry.
            if (!OS_LandaTor_Dalteto.G.C.SalesOrderStatusToIcon.ContainsKey((SalesOrderStatus)value))
            {
                throw new Exception($" Stav nemá ikonu !!");
            }


            return PRITENIX.U.AsHexString(OS_LandaTor_Dalteto.G.C.SalesOrderStatusToIcon[(SalesOrderStatus)value]);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
