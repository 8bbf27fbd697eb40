/*
 * Decides whether a tree item can take focus. An item is always focusable outside catalog mode; in
 * catalog mode it is focusable unless its name is exactly one of two reserved node names.
 */
using System;
using System.Windows;

namespace EvraDor
{

    public class IsKatalog_TreeName_TO_Focusable : BaseMultiValueConverter<IsKatalog_TreeName_TO_Focusable>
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
                        return true;
                    }

                       else if (TreeName == "SPECIÁLNÍ SLEVY" || TreeName == "AKCE")
                    {
                        // Only an exact, case-sensitive match turns focus off, so a name with
                        // different casing or extra spaces stays focusable.
                        return false;
                    }

                }
                catch
                {
                    return true;
                }
            }
            // Catalog items with any other name or a null name end here, as do short value arrays;
            // a failed cast goes to the catch. Every one of these cases returns true.
            return true;
        }
        public override object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
