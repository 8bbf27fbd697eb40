/*
 * Applies the same rule as the focusable converter to the same two inputs but returns a
 * Visibility. Catalog-mode items whose name is exactly one of the two reserved node names are
 * collapsed, and everything else is visible.
 */
using System;
using System.Windows;

namespace EvraDor
{

    public class IsKatalog_TreeName_TO_Visibility : BaseMultiValueConverter<IsKatalog_TreeName_TO_Visibility>
    {
        public override object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value.Length >= 2)
            {
                try
                {

                    bool IsKatalog = (bool)value[0];
                    string TreeName = (string)value[1];

                    if (!IsKatalog)
                    {
                        return Visibility.Visible;
                    }

                    else
                    if (TreeName == "SPECIÁLNÍ SLEVY" || TreeName == "AKCE")
                    {
                        // The comparison is exact and case-sensitive.
                        return Visibility.Collapsed;
                    }

                }
                catch
                {
                    return Visibility.Visible;
                }
            }
            // Other names, null names and short arrays fall through to here and give Visible, and
            // a failed cast gives Visible in the catch.
            return Visibility.Visible;
        }
        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
