using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: sortiment: strom kategorií, filtry, hledání a seznam produktů.
    /// </summary>
    public partial class Page_APP_Sortiment : Page_base<VM_APP_Sortiment>
    {
        public Page_APP_Sortiment()
        {
            InitializeComponent();
        }

        public Page_APP_Sortiment(VM_APP_Sortiment specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Výběr ve stromu nastaví vybranou kategorii (ta přefiltruje produkty).
        /// </summary>
        private void Categories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The as-cast sets CategorySelected to null for a cleared selection or for a node of
            // any other type.
            ViewModel.CategorySelected = e.NewValue as VM_CategoryList_base;
        }
    }
}
