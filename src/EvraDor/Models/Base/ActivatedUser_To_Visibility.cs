/*
 * A one-way XAML converter from a bound account to the Visibility of an element. ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Windows;

namespace EvraDor
{
    public class ActivatedUser_To_Visibility : BaseValueConverter<ActivatedUser_To_Visibility>
    {
        #region Public Methods

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!object.Equals(value, null))
            {
                // A non-null value must be a Models.OSApp_Account, or this cast throws.
                MelriRex.HUB.OSAccountRightType UserRole = ((Models.OSApp_Account)value).USER_Prava;
                // Admin, Nadrizeny and Spravce give Visible, and any other role except Katalog
                // also falls through to Visible. So only Katalog or a null account collapses the
                // element.
                if (UserRole == MelriRex.HUB.OSAccountRightType.Admin || UserRole == MelriRex.HUB.OSAccountRightType.Nadrizeny || UserRole == MelriRex.HUB.OSAccountRightType.Spravce)
                    return Visibility.Visible;
                else if (UserRole == MelriRex.HUB.OSAccountRightType.Katalog)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
            else
                return Visibility.Collapsed;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Public Methods
    }
}
