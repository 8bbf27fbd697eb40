using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using System.Windows;

namespace EvraDor.Pages
{
    public partial class Page_APP_ConfirmOrder : Page_base<VM_APP_ConfirmOrder>
    {
        public Page_APP_ConfirmOrder()
        {
            InitializeComponent();
        }
    }
}
