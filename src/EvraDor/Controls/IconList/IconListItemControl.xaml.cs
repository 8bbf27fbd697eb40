/*
 * An item UserControl with no properties or handlers here; construction just runs
 * InitializeComponent on its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for IconListItemControl.xaml
    /// </summary>
    public partial class IconListItemControl : UserControl
    {
        public IconListItemControl()
        {
            this.InitializeComponent();
        }

    }

}
