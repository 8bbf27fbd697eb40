/*
 * A UserControl with an empty code-behind, apart from the constructor, which calls
 * InitializeComponent to build its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for InvoiceListControl.xaml
    /// </summary>
    public partial class InvoiceListControl : UserControl
    {
        public InvoiceListControl()
        {
            this.InitializeComponent();
        }
    }
}
