/*
 * Shows an element only while the bound MSIX_UpdateState equals the state named in the converter
 * parameter, so several elements can each be tied to their own update state.
 */
using PRITENIX;
using System;
using System.Windows;

namespace EvraDor
{
    public class MSIX_UpdateStateToUpdateVisibility : BaseValueConverter<MSIX_UpdateStateToUpdateVisibility>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A null value hides the element before either cast is attempted.
            if (!object.Equals(value, null))
            {
                MSIX_UpdateState vstupni_Hodnota = (MSIX_UpdateState)value;

                MSIX_UpdateState parametr_Hodnota = (MSIX_UpdateState)parameter;

                if (vstupni_Hodnota == parametr_Hodnota)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            throw new NotImplementedException();


        }
    }
}
