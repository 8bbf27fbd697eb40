/*
 * Code-behind for the category tree user control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Strom kategorií.
    /// </summary>
    public partial class CategoryTree : UserControl
    {
        public CategoryTree()
        {
            InitializeComponent();
        }
    }
}
