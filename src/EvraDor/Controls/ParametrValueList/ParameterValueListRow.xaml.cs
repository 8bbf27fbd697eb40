/*
 * Code-behind for a single parameter value list row; its constructor only loads the XAML layout.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for ParameterValueListRow.xaml
    /// </summary>
    public partial class ParameterValueListRow : UserControl
    {
        public ParameterValueListRow()
        {
            InitializeComponent();
        }
    }
}
