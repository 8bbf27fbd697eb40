/*
 * Hides a bar whenever the catalog flag is set, and otherwise passes through the bar's own
 * Visibility from the second binding value.
 */
using System;
using System.Windows;

namespace EvraDor
{

    public class IsKatalog_BarVisiblity_TO_Visibility : BaseMultiValueConverter<IsKatalog_BarVisiblity_TO_Visibility>
    {
        public override object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value.Length >= 2)
            {
                try
                {

                    bool IsKatalog = (bool)value[0];
                    Visibility BarVisiblity = (Visibility)value[1];

                    if (IsKatalog == true)
                    {
                        return Visibility.Collapsed;

                    }
                    else
                    {

                        // Hidden passes through unchanged here, so only catalog mode forces
                        // Collapsed.
                        return BarVisiblity;

                    }

                }
                catch
                {
                    // A failed cast on either value, or fewer than two values, gives Collapsed.
                    return Visibility.Collapsed;
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
