/*
 * Formats an int with thousands grouping, but shows an empty string when the value equals the
 * iSolvedDaysToPAy constant.
 */
using System;

namespace EvraDor
{
    public class IntToEmptyDefaltStringConverter : BaseValueConverter<IntToEmptyDefaltStringConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if ((int)value != OS_LandaTor_Dalteto.G.C.iSolvedDaysToPAy)
            {
                // Negative values still print; for example, -1234 becomes -1,234, with separators
                // taken from the current culture.
                return ((int)value).ToString("#,##0");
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
