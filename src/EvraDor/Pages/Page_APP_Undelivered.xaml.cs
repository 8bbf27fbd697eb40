/*
 * Code-behind for the undelivered items page. DI holds no VM_APP_Undelivered, so each
 * parameterless construction creates a new view model.
 */
using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: nedodané položky objednávek (seznam drží DI.VM_ORS).
    /// </summary>
    public partial class Page_APP_Undelivered : Page_base<VM_APP_Undelivered>
    {
        public Page_APP_Undelivered()
        {
            InitializeComponent();
        }

        public Page_APP_Undelivered(VM_APP_Undelivered specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
