/*
 * Code-behind for one parameter value list item; the only code here is the constructor, which
 * loads its XAML layout.
 */
using EvraDor.ViewModels;
using PRITENIX;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for ParametrValueListItem.xaml
    /// </summary>
    /// 
    public partial class ParametrValueListItem : UserControl
    {
        public ParametrValueListItem()
        {
            InitializeComponent();
        }
    }
}
