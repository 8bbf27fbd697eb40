/*
 * Code-behind for the parameter list control; its only code here is the constructor, which loads
 * the XAML layout.
 */
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for ParameterListControl.xaml
    /// </summary>
    public partial class ParameterListControl : UserControl
    {
        public ParameterListControl()
        {
            InitializeComponent();
        }
    }
}
