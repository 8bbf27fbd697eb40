/*
 * Code-behind for the order list user control; its only code here is the constructor, which loads
 * the layout from the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using EvraDor.DataModels;
using EvraDor.Synchronizator;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using PRITENIX;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for OrderListControl.xaml
    /// </summary>
    public partial class OrderListControl : UserControl
    {
        public OrderListControl()
        {
            InitializeComponent();
        }
    }
}
