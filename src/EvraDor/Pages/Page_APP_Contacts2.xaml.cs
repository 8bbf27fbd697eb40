/*
 * Code-behind for a WPF page typed on VM_APP_Contacts2, with constructors for a default and a
 * supplied view model.
 */
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor.Pages
{
    public partial class Page_APP_Contacts2 : Page_base<VM_APP_Contacts2>
    {
        public Page_APP_Contacts2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the supplied view model to Page_base so the page binds to an existing instance.
        /// </summary>
        public Page_APP_Contacts2(VM_APP_Contacts2 specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
