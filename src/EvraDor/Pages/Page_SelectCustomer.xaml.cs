using EvraDor.Models;
using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor.Pages
{
    /// <summary>
    /// Stránka: výběr zákazníka (účtu), za kterého se pracuje.
    /// </summary>
    public partial class Page_SelectCustomer : Page_base<VM_SelectCustomer>
    {
        public Page_SelectCustomer()
        {
            InitializeComponent();
        }

        public Page_SelectCustomer(VM_SelectCustomer specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tlačítko účtu vybere svůj účet; jeho Command pak spustí SelectUserCommand.
        /// </summary>
        private void Account_Click(object sender, RoutedEventArgs e)
        {
            // Throws InvalidCastException if the sender is not a FrameworkElement or its
            // DataContext is another type. A null DataContext selects null.
            ViewModel.Account_Selected = (OSApp_Account)((FrameworkElement)sender).DataContext;
        }
    }
}
