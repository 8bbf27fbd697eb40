/*
 * Code-behind for the PageClient view. The constructor builds the XAML tree, then creates a new
 * ClientMainWindowViewModel and makes it the DataContext, so bindings on the page resolve against
 * that instance.
 */
using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor
{
    public partial class PageClient
    {
        private ClientMainWindowViewModel VM;
        private object _lock = new object();
        public PageClient()
        {
            InitializeComponent();
            // Each PageClient creates its own view model, so it is not taken from ViewModelLocator
            // or DI.DI and two pages do not share one.
            VM = new ClientMainWindowViewModel();
            DataContext = VM;
        }

        private void BtUpdateMoneyUsers_Click(object sender, RoutedEventArgs e)
        {

        }

        private void updateMoneyUser()
        {

        }

        private void BtUpdateMoneyUsers_Click_1(object sender, RoutedEventArgs e)
        {
            updateMoneyUser();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtUpdatePreActivates_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtPreActivateDelete_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
