/*
 * Shows a remove control for order lines whose delivery state is Nevykryto or
 * Nevykryto_Nedostupne, and collapses it for every other state and for null.
 */
using EvraDor.E;
using System;
using System.Windows;

namespace EvraDor
{
    public class OrderLineDeliveryStateToRemoveVisibility : BaseValueConverter<OrderLineDeliveryStateToRemoveVisibility>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (!object.Equals(value, null))
            {


                OrderLineDeliveryState vstupni_Hodnota = (OrderLineDeliveryState)value;

                // This is the order-visibility converter's rule widened by Nevykryto_Nedostupne,
                // so a line in that state still offers removal while the other converter hides its
                // control.
                switch (vstupni_Hodnota)
                {
                    case OrderLineDeliveryState.Nevykryto:
                    case OrderLineDeliveryState.Nevykryto_Nedostupne:
                        {
                            return Visibility.Visible;
                        }

                        default:
                        {
                            return Visibility.Collapsed;

                        }
                }
            }
            // This return is reached only when the value is null.
            return Visibility.Collapsed;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            throw new NotImplementedException();


        }
    }
}
