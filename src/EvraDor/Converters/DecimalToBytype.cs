/*
 * Formats a decimal with thousands grouping and exactly two decimals, and shows nothing for zero;
 * negative amounts still print.
 */
using System;

namespace EvraDor
{
    public class DecimalToByTypeStringConverter : BaseValueConverter<DecimalToByTypeStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if ((decimal)value == decimal.Zero)
            {
                return "";
            }
            else
            {
                // The pattern rounds to two places, so 1234.567 prints as 1,234.57, using the
                // current culture's separators.
                return ((decimal)value).ToString("#,##0.00");
            }

        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
