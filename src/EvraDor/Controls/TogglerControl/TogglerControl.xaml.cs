using System.Windows;
using System.Windows.Controls;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for TogglerControl.xaml
    /// </summary>
    public partial class TogglerControl : Button
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout and must precede any use of its elements.
        /// </summary>
        public TogglerControl()
        {
            InitializeComponent();
        }
    }
}
