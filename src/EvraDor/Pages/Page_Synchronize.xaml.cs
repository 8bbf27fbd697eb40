using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: synchronizace dat: průběh a hlášení chyby.
    /// </summary>
    public partial class Page_Synchronize : Page_base<VM_Synchronize>
    {
        public Page_Synchronize()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Caller-supplied view model, passed to Page_base before InitializeComponent runs.
        /// </summary>
        public Page_Synchronize(VM_Synchronize specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
