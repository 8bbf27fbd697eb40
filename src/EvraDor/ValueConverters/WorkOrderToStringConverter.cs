/*
 * Turns a WorkOrder value into a single letter from A to E for display. Null and any value outside
 * Order_A to Order_E give an empty string.
 */
using MelriRex.HUB;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor
{
    public class WorkOrder_To_String : BaseValueConverter<WorkOrder_To_String>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!Equals(value, null))
            {
                // Each named order maps to its own letter; for example, Order_C gives "C". The
                // default case breaks out, so unmatched values share the empty-string return
                // below.
                switch ((WorkOrder)value)
                {
                    case WorkOrder.Order_A:
                        return "A";
                    case WorkOrder.Order_B:
                        return "B";
                    case WorkOrder.Order_C:
                        return "C";
                    case WorkOrder.Order_D:
                        return "D";
                    case WorkOrder.Order_E:
                        return "E";
                    default:
                        break;
                }
            }
            return "";
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
