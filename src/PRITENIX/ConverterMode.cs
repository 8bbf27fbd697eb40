/*
 * Declares a two-value mode: Empty_Collapse is 0, Empty_Visible is 1.
 */
using EvraDor.Synchronizator.Classes;
using System.Windows.Controls;

using System.Windows;

namespace PRITENIX
{
    public enum ConverterMode
    {
        Empty_Collapse, Empty_Visible
    }
}
