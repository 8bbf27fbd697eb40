/*
 * Code-behind for the parameter value list control; its constructor only loads the layout defined
 * in XAML.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for ParameterValueListControl.xaml
    /// </summary>
    public partial class ParameterValueListControl : UserControl
    {
        public ParameterValueListControl()
        {
            InitializeComponent();
        }
    }
}
