/*
 * Shows an element only when the bound object is a VM_eis_product whose USE_ANY flag is set.
 */
using EvraDor.Synchronizator.Models;
using System;
using System.Windows;

namespace EvraDor
{
    public class ObjectToVisiblityColapsedConverter : BaseValueConverter<ObjectToVisiblityColapsedConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A null binding value hides the element without entering the try block.
            if (object.Equals(value, null))
            {

                return Visibility.Collapsed;

            }
            else
            {
                try
                {

                    // The as cast yields null for any other type, and the exception thrown when
                    // USE_ANY is then read is caught below, so such values also give Collapsed.
                    VM_eis_product VM = value as VM_eis_product;

                    if (VM.USE_ANY)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }


                }
                catch
                {

                    return Visibility.Collapsed;

                }

            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            throw new NotImplementedException();


        }
    }
}
