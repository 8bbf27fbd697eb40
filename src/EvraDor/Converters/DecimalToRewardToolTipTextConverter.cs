/*
 * Chooses the tooltip text for a reward amount, using the same positive-versus-rest split as the
 * reward foreground converter, so the colour and the tooltip change together.
 */
using System;

namespace EvraDor
{
    public class DecimalToRewardToolTipTextConverter : BaseValueConverter<DecimalToRewardToolTipTextConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A positive amount selects the first message, and zero or below selects the second.
            if ((decimal)value > decimal.Zero)
            {
                return "Počet bodů které mi chybí, pokud zaplatím faktury";
            }
            else
            {
                return "Chybí pouze uhradit faktury!";
            }

        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
