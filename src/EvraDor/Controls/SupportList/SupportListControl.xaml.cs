/*
 * Code-behind for the support list control; its constructor only loads the layout from XAML.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;
namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for SupportListControl.xaml
    /// </summary>
    public partial class SupportListControl : UserControl
    {
        public SupportListControl()
        {
            InitializeComponent();
        }
    }
}
