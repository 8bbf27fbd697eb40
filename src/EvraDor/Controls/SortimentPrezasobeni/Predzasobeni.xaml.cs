/*
 * Code-behind for the Predzasobeni control; its only code here is the constructor, which loads the
 * XAML layout.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for Predzasobeni.xaml
    /// </summary>
    public partial class Predzasobeni : UserControl
    {
        public Predzasobeni()
        {
            InitializeComponent();
        }
    }
}
