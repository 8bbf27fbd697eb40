using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: věrnostní program: výběr odměn za body.
    /// </summary>
    public partial class Page_APP_Rewards : Page_base<VM_APP_Rewards>
    {
        public Page_APP_Rewards()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Caller-supplied view model, handed to Page_base ahead of InitializeComponent.
        /// </summary>
        public Page_APP_Rewards(VM_APP_Rewards specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
