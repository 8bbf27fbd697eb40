/*
 * Picks a foreground brush for a reward amount: a positive amount gets the ABO_BRUSH_BASE_RED
 * brush, and zero or a negative amount gets ABO_BRUSH_BASE_DARKGREEN.
 */
using System;

namespace EvraDor
{
    public class DecimalToRewardForegroundConverter : BaseValueConverter<DecimalToRewardForegroundConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Only strictly positive values turn red, so 0.00 shows green.
            if ((decimal)value > decimal.Zero)
            {
                return OS_LandaTor_Dalteto.G.C.ABO_BRUSH_BASE_RED;
            }
            else
            {
                return OS_LandaTor_Dalteto.G.C.ABO_BRUSH_BASE_DARKGREEN;
            }

        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
