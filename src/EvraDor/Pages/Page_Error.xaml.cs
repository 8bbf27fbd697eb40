using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: chyba aplikace s nabídkou restartu nebo resetu databází.
    /// </summary>
    public partial class Page_Error : Page_base<VM_Error>
    {
        public Page_Error()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page_base gets the given view model before the XAML loads.
        /// </summary>
        public Page_Error(VM_Error specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
