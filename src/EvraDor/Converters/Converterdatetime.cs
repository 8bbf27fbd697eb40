/*
 * Formats a payment date for display, prefixing it with a P1 or P2 label when the binding's
 * converter parameter names one of those terms. Conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace EvraDor
{
    public class DateTimeToTerminyDDMMYYYYString : BaseValueConverter<DateTimeToTerminyDDMMYYYYString>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            E.Sortiment_Terminy TERMIN = (E.Sortiment_Terminy)parameter;

            // The unset date DateTime.MinValue shows as an empty string, and this check runs
            // before the parameter is used.
            if ((DateTime)value == DateTime.MinValue)
            {
                return "";
            }

            //   20.12.2021 upraveno na nové varianty STD, P1 , P2
            switch (TERMIN)
            {
                case E.Sortiment_Terminy.TERMIN1:
                    return $"P1, splatnost {((DateTime)value).ToString("dd.MM.yyyy")}";
                case E.Sortiment_Terminy.TERMIN2:
                    return $"P2, splatnost {((DateTime)value).ToString("dd.MM.yyyy")}";
                case E.Sortiment_Terminy.STANDART:
                // STANDART and any unlisted term give the bare dd.MM.yyyy date, with day and month
                // padded to two digits; the P1 and P2 cases only add prefix text in front of the
                // same date.
                default:
                    return ((DateTime)value).ToString("dd.MM.yyyy");

            }

        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
