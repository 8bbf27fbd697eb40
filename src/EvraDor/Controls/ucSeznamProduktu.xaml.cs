/*
 * Code-behind for the ucSeznamProduktu control; its only code here is the constructor, which loads
 * the XAML layout.
 */
using EvraDor.Synchronizator;
using EvraDor.Synchronizator.Models;
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;
namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for ucSeznamProduktu.xaml
    /// </summary>
    public partial class ucSeznamProduktu : UserControl
    {
        public ucSeznamProduktu()
        {
            InitializeComponent();
        }

    }
}
