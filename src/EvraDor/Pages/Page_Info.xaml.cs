using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: úvodní informace: bannery vedoucí do kategorií sortimentu.
    /// </summary>
    public partial class Page_Info : Page_base<VM_Info>
    {
        public Page_Info()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Page_base gets the given view model before InitializeComponent.
        /// </summary>
        public Page_Info(VM_Info specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
