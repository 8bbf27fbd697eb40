/*
 * Holds converters that compare a bound enum value with the binding's ConverterParameter.
 * PaymentEnumToBooleanConverter works both ways: Convert tests two SalesOrderPayment values for
 * equality, and ConvertBack hands the parameter back when the control reports true. The two Termin
 * converters read a Sortiment_Terminy value and return Visibility. One weighs it against a
 * Sortiment_Mode parameter; the other shows the element only on an exact term match.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor
{
    public class PaymentEnumToBooleanConverter : BaseValueConverter<PaymentEnumToBooleanConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both casts unbox, so a null or differently typed value or parameter throws before
            // the comparison.
            var parameterPayment = (MelriRex.HUB.SalesOrderPayment)parameter;
            var valuePayment = (MelriRex.HUB.SalesOrderPayment)value;
            return (parameterPayment == valuePayment);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a true value writes back, and the parameter then becomes the new source
            // payment. False yields DependencyProperty.UnsetValue rather than any payment value.
            if ((bool)value)
            {
                return parameter;
            }
            return DependencyProperty.UnsetValue;
        }
    }

    public class TerminToPredzasobeniVisibilityConverter : BaseValueConverter<TerminToPredzasobeniVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            E.Sortiment_Terminy term = (E.Sortiment_Terminy)value;
            E.Sortiment_Mode parametrSortiment = (E.Sortiment_Mode)parameter;
            // The term picks the outer branch and the mode the inner one. STANDART shows the
            // element only in Sortiment_Mode.STANDART. TERMIN1, TERMIN2 and any other term show it
            // in every mode except STANDART. For example, TERMIN2 with PREDZASOBENI gives Visible,
            // and TERMIN2 with STANDART gives Collapsed.
            switch (term)
            {
                case E.Sortiment_Terminy.STANDART:
                    switch (parametrSortiment)
                    {
                        case E.Sortiment_Mode.STANDART:
                            return System.Windows.Visibility.Visible;
                        case E.Sortiment_Mode.PREDZASOBENI:
                        default:
                            return System.Windows.Visibility.Collapsed;
                    }
                case E.Sortiment_Terminy.TERMIN1:
                case E.Sortiment_Terminy.TERMIN2:
                default:
                    switch (parametrSortiment)
                    {
                        case E.Sortiment_Mode.STANDART:
                            return System.Windows.Visibility.Collapsed;
                        case E.Sortiment_Mode.PREDZASOBENI:
                        default:
                            return System.Windows.Visibility.Visible;
                    }
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class TerminToTerminVisibilityConverter : BaseValueConverter<TerminToTerminVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            E.Sortiment_Terminy term = (E.Sortiment_Terminy)value;
            // A missing parameter collapses the element before the parameter cast, since unboxing
            // null would throw. The value itself was already cast above, so a null value still
            // throws.
            if (object.Equals(parameter, null))
            {
                return Visibility.Collapsed;
            }
            E.Sortiment_Terminy parameterterm = (E.Sortiment_Terminy)parameter;
            // The element is Visible only when the bound term equals the parameter term, for
            // example TERMIN1 with TERMIN1. Every other pairing collapses it.
            if (term == parameterterm)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
