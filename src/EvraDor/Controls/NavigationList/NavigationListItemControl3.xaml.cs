/*
 * A third navigation item UserControl with no logic here; its constructor only calls
 * InitializeComponent on its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for NavigationListItemControl3.xaml
    /// </summary>
    public partial class NavigationListItemControl3 : UserControl
    {
        public NavigationListItemControl3()
        {
            this.InitializeComponent();
        }

    }

}
