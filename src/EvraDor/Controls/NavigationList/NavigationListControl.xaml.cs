/*
 * A UserControl whose only code is a constructor. That constructor runs InitializeComponent so the
 * elements of its paired markup are created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for NavigationListControl.xaml
    /// </summary>
    public partial class NavigationListControl : UserControl
    {
        public NavigationListControl()
        {
            this.InitializeComponent();
        }
    }
}
