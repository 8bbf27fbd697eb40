/*
 * Splits a 13-character EAN string into groups of 1, 6 and 6 characters with two spaces between
 * groups. Null or any other length gives an empty string.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor
{
    public class StringEANToStringEANSpaced : BaseValueConverter<StringEANToStringEANSpaced>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string input = (string)value;

            if (input != null && input.Length == 13)
            {
                // For example, 5901234123457 becomes "5  901234  123457": Substring(0,1), then
                // Substring(1,6), then Substring(7,6).
                return input.Substring(0, 1) + "  " + input.Substring(1, 6) + "  " + input.Substring(7, 6);
            }

            return String.Empty;
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
