/*
 * A one-way XAML converter that shows the bound element only when the page is APP_Order and
 * collapses it for every other page.
 */
using EvraDor.DataModels;
using System;
using System.Globalization;
using System.Windows;

namespace EvraDor
{
    public class ApplicationPage_To_RemoveRowVisibilityConverter : BaseValueConverter<ApplicationPage_To_RemoveRowVisibilityConverter>
    {
        #region Public Methods

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This unboxing cast throws for null or for a value that is not an ApplicationPage, so
            // the binding must always supply a page.
            ApplicationPage AP = (ApplicationPage)value;

            if (AP == ApplicationPage.APP_Order)
                return Visibility.Visible;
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
