/*
 * Code-behind for a WPF page typed on VM_APP_Contacts, with constructors for a default and a
 * supplied view model.
 */
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor.Pages
{
    public partial class Page_APP_Contacts : Page_base<VM_APP_Contacts>
    {
        public Page_APP_Contacts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the supplied view model to Page_base so the page binds to an existing instance.
        /// </summary>
        public Page_APP_Contacts(VM_APP_Contacts specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
