/*
 * An item UserControl that defines no members beyond a constructor, which loads the markup joined
 * to this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for NavigationListItemControl.xaml
    /// </summary>
    public partial class NavigationListItemControl : UserControl
    {
        public NavigationListItemControl()
        {
            this.InitializeComponent();
        }
    }
}
