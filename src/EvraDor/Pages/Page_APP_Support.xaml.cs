/*
 * Code-behind for the support page. The parameterless constructor receives
 * DI.VM_APP_Support_SINGLETON through Page_base, so its view model is shared.
 */
using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: podpůrné materiály (obchod, média).
    /// </summary>
    public partial class Page_APP_Support : Page_base<VM_APP_Support>
    {
        public Page_APP_Support()
        {
            InitializeComponent();
        }

        public Page_APP_Support(VM_APP_Support specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
