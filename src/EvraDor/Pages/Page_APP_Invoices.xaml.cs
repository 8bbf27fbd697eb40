/*
 * Code-behind for the invoices page. DI holds no VM_APP_Invoices, so the parameterless constructor
 * gets a new view model each time.
 */
using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: seznam faktur s otevřením PDF.
    /// </summary>
    public partial class Page_APP_Invoices : Page_base<VM_APP_Invoices>
    {
        public Page_APP_Invoices()
        {
            InitializeComponent();
        }

        public Page_APP_Invoices(VM_APP_Invoices specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
