/*
 * Decides whether an icon slot is shown. The configured IconPosition arrives as the value, and the
 * slot's own position, Left or Right, arrives as the converter parameter.
 */
using PRITENIX;
using System;
using System.Windows;

namespace EvraDor
{
    public class IconPositionToVisibilityConverter : BaseValueConverter<IconPositionToVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            IconPosition position = (IconPosition)value;
            IconPosition Converter_IconPosition = (IconPosition)parameter;

            // For example, value Left with parameter Right gives Collapsed, while value Both shows
            // the slot whatever the parameter is.
            switch (position)
            {
                case IconPosition.Left:
                    return Converter_IconPosition == IconPosition.Left ? Visibility.Visible : Visibility.Collapsed;
                case IconPosition.Right:
                    return Converter_IconPosition == IconPosition.Right ? Visibility.Visible : Visibility.Collapsed;
                case IconPosition.Both:
                    return Visibility.Visible;
                case IconPosition.None:
                    return Visibility.Collapsed;
                // None and any value outside the listed members hide the slot.
                default:
                    return Visibility.Collapsed;
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            throw new NotImplementedException();


        }
    }
}
