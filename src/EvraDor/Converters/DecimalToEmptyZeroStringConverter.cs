/*
 * Shows a decimal with thousands grouping and two decimals only when it is positive; zero and
 * negative amounts both give an empty string.
 */
using System;

namespace EvraDor
{
    public class DecimalToEmptyZeroStringConverter : BaseValueConverter<DecimalToEmptyZeroStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The test is a strict greater-than, so -3.5 and 0 both fall to the empty branch.
            if ((decimal)value > decimal.Zero)
            {
                return ((decimal)value).ToString("#,##0.00");
            }
            else
            {
                return "";
            }

        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
