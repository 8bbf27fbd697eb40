/*
 * Maps a SalesOrderStatus to a member of I: Done gets CheckCircle, and every other status gets
 * QuestionCircle.
 */
using EvraDor.E;
using PRITENIX;
using System;

namespace EvraDor
{
    public class OrderStatusToFA_IconConverter : BaseValueConverter<OrderStatusToFA_IconConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {


            // The direct cast throws if the bound value is not a SalesOrderStatus.
            var Status = (SalesOrderStatus)value;
            switch (Status)
            {
                case SalesOrderStatus.Done:

                    return I.CheckCircle;

                default:
                    return I.QuestionCircle;
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
