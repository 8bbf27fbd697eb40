using System.Windows;
using System.Windows.Controls;
namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for ucNavigation.xaml
    /// </summary>
    public partial class ucNavigation : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout and must precede any use of its elements.
        /// </summary>
        public ucNavigation()
        {
            InitializeComponent();
        }
    }
}
