using EvraDor.ViewModels;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: rozpracovaná objednávka: položky v košíku a její uložení, potvrzení nebo odeslání.
    /// </summary>
    public partial class Page_APP_Order : Page_base<VM_APP_Order>
    {
        public Page_APP_Order()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor refilters the basket. The parameterless one leaves the view
        /// model's filter as it is.
        /// </summary>
        public Page_APP_Order(VM_APP_Order specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
            ViewModel.setFilter(); // košík se mohl v sortimentu změnit (+, −, + balení)
        }
    }
}
