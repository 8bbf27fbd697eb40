/*
 * Code-behind for the page header control; the constructor only builds the layout declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using EvraDor.ViewModels;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for PageHeader.xaml
    /// </summary>
    public partial class PageHeader : UserControl
    {
        public PageHeader()
        {
            InitializeComponent();
        }
    }
}
