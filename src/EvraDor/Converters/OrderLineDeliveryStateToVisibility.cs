/*
 * Shows an order-line control only for lines in the Nevykryto delivery state; every other state,
 * and a null value, collapse it.
 */
using EvraDor.E;
using System;
using System.Windows;

namespace EvraDor
{
    public class OrderLineDeliveryStateToOrderVisibility : BaseValueConverter<OrderLineDeliveryStateToOrderVisibility>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (!object.Equals(value, null))
            {


                OrderLineDeliveryState vstupni_Hodnota = (OrderLineDeliveryState)value;

                // Unlike the remove converter, this one leaves Nevykryto_Nedostupne to the default
                // branch, so lines in that state hide this control.
                switch (vstupni_Hodnota)
                {
                    case OrderLineDeliveryState.Nevykryto:
                        {
                            return Visibility.Visible;
                        }

                    default:
                        {
                            return Visibility.Collapsed;

                        }
                }
            }
            // This return is reached only for null input, which skips the cast.
            return Visibility.Collapsed;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            throw new NotImplementedException();


        }
    }
}
