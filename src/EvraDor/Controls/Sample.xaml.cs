/*
 * Code-behind for the sample control; its constructor only loads the layout from XAML.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for Sample.xaml
    /// </summary>
    public partial class Sample : UserControl
    {
        public Sample()
        {
            InitializeComponent();
        }
    }
}
