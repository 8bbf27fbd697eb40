/*
 * Colours a term label. It returns OS_LandaTor_Dalteto.G.C.ABO_BRUSH_BASE_DARKGREEN when the bound
 * Sortiment_Terminy equals the parameter, and MMU_Brush_GreyLight otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor
{
    public class TerminToOrderForegroundConverter : BaseValueConverter<TerminToOrderForegroundConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            E.Sortiment_Terminy term = (E.Sortiment_Terminy)value;
            // The parameter is unboxed without a null check, so a binding without a
            // ConverterParameter throws here. TerminToTerminVisibilityConverter instead returns
            // Collapsed in that case.
            E.Sortiment_Terminy parameterTerm = (E.Sortiment_Terminy)parameter;
            if (term != parameterTerm)
            {
                return OS_LandaTor_Dalteto.G.C.MMU_Brush_GreyLight;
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
