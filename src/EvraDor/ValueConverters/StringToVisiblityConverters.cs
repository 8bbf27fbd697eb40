/*
 * Chooses Visibility from whether a string is null, empty or whitespace. An optional
 * PRITENIX.ConverterMode parameter decides which of the two cases is shown, and Empty_Collapse
 * applies when no parameter is given.
 */
using System;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using EvraDor.Synchronizator.Models;

namespace EvraDor
{
    public class StringToVisiblityConverter : BaseValueConverter<StringToVisiblityConverter>
    {
        private const bool NEPRAZDNY_SKRYT = true;
        private const bool NEPRAZDNY_ZOBRAZIT = false;

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isNullorEmpty = object.Equals(value, null);
            if(!isNullorEmpty)
            {
                // Trim makes whitespace-only text such as "  " count as empty. A non-string value
                // throws at the cast.
                isNullorEmpty= ((string)value).Trim().Length <= 0;
            }
            PRITENIX.ConverterMode mode = PRITENIX.ConverterMode.Empty_Collapse;

            if (!Equals(parameter, null))
            {
                mode = (PRITENIX.ConverterMode)parameter;
            }

            // Empty_Collapse hides empty text and Empty_Visible shows only empty text. Any other
            // mode falls through to the same result as Empty_Collapse.
            if (mode == PRITENIX.ConverterMode.Empty_Collapse)
            {
                return isNullorEmpty ? Visibility.Collapsed : Visibility.Visible;
            }
            else if (mode == PRITENIX.ConverterMode.Empty_Visible)
            {
                return isNullorEmpty ? Visibility.Visible : Visibility.Collapsed;
            }
            return isNullorEmpty ? Visibility.Collapsed : Visibility.Visible;
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
