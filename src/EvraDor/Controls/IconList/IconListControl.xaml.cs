/*
 * A UserControl whose code-behind holds nothing but a constructor that loads its paired XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for IconListControl.xaml
    /// </summary>
    public partial class IconListControl : UserControl
    {
        public IconListControl()
        {
            this.InitializeComponent();
        }
    }
}
