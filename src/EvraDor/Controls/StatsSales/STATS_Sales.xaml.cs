/*
 * Code-behind for the STATS_Sales control; its only code here is the constructor, which loads the
 * XAML layout.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for STATS_Sales.xaml
    /// </summary>
    public partial class STATS_Sales : UserControl
    {
        public STATS_Sales()
        {
            InitializeComponent();
        }
    }
}
