/*
 * Shows an element only for orders in the Saved status.
 */
using EvraDor.E;
using System;
using System.Windows;

namespace EvraDor
{

    public class OrderStatusToVisibilityConverter : BaseValueConverter<OrderStatusToVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if ((SalesOrderStatus)value == SalesOrderStatus.Saved)
            {
                return Visibility.Visible;
            }
            else
            {
                // Other statuses use Hidden rather than Collapsed, so the element keeps its layout
                // space and nearby controls do not shift when the status changes.
                return Visibility.Hidden;
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
