/*
 * A UserControl with no code of its own; the constructor only loads its XAML via
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for IconButtonTester.xaml
    /// </summary>
    public partial class IconButtonTester : UserControl
    {
        public IconButtonTester()
        {
            this.InitializeComponent();
        }
    }
}
