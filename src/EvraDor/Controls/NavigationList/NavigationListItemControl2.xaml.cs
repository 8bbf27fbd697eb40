/*
 * A second navigation item UserControl whose code-behind is just the constructor building its own
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for NavigationListItemControl2.xaml
    /// </summary>
    public partial class NavigationListItemControl2 : UserControl
    {
        public NavigationListItemControl2()
        {
            this.InitializeComponent();
        }

    }

}
