/*
 * Turns a bound colour value into a SolidColorBrush by putting "#" in front of it and parsing the
 * result with WPF's BrushConverter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using EvraDor.Synchronizator.Models;

namespace EvraDor
{
    public class StringRGBToBrushConverter : BaseValueConverter<StringRGBToBrushConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value such as FF0000 becomes "#FF0000". A null value is parsed as just "#". Any
            // text BrushConverter cannot parse makes Convert throw.
            return (SolidColorBrush)new BrushConverter().ConvertFrom("#" + $"{value}");
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
