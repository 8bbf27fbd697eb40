/*
 * Code-behind for the orders overview. The parameterless constructor reuses the shared DI.VM_ORS
 * instance through Page_base.
 */
using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: přehled objednávek a jejich položek.
    /// </summary>
    public partial class Page_APP_Orders : Page_base<VM_APP_Orders>
    {
        public Page_APP_Orders()
        {
            InitializeComponent();
        }

        public Page_APP_Orders(VM_APP_Orders specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
