/*
 * A converter that shows an element when the bit of a BitArray selected by the E.FilterBits
 * converter parameter is set.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;

namespace EvraDor
{
    public class bitArayToVisibilityGoneConverter : BaseValueConverter<bitArayToVisibilityGoneConverter>
    {
        #region Public Methods

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            E.FilterBits filter = (E.FilterBits)parameter;
            // The enum value is used as the bit index. For example, a parameter whose value is 3
            // shows the element when bit 3 is true. An index beyond the array length throws.
            if (((BitArray)value).Get((int)filter))
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning UnsetValue for false means the binding leaves the source unchanged, while
            // true sends the parameter back.
            if ((bool)value == true)
                return parameter;
            else
                return DependencyProperty.UnsetValue;
        }

        #endregion Public Methods
    }
}
