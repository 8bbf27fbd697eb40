/*
 * Code-behind for a WPF page typed on VM_APP_page through Page_base. Both constructors load the
 * XAML, and the handlers it wires up for three buttons and the tree's Loaded event have no code
 * here.
 */
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor.Pages
{
    public partial class Page_APP : Page_base<VM_APP_page>
    {
        public Page_APP()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Hands the given view model to Page_base, so this page can share a view model the caller
        /// already has.
        /// </summary>
        public Page_APP(VM_APP_page specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }

        private void Bt1_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt2_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt3_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ctlTree_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
