/*
 * Maps a bound VM_eis_product to Visibility: Hidden when the value is null, Visible otherwise.
 * Hidden keeps the element's layout space while no product is bound.
 */
using System;
using System.Globalization;
using System.Windows;
using EvraDor.Synchronizator.Models;

namespace EvraDor
{
    public class ProductToVisiblityHiddenConverter : BaseValueConverter<ProductToVisiblityHiddenConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast runs before the null test, so a non-null value of another type throws
            // InvalidCastException instead of returning Visible.
            if(object.Equals((VM_eis_product)value,null))
            {
                return Visibility.Hidden;
            }

            return Visibility.Visible;
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
