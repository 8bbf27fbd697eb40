/*
 * Code-behind for a WPF page typed on VM_Activation through Page_base, which loads its XAML in
 * both constructors.
 */
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using System.Windows;
using PRITENIX.Log;
using EvraDor.L;

namespace EvraDor.Pages
{
    public partial class ActivationPage : Page_base<VM_Activation>
    {
        public ActivationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the given view model to Page_base, so the page binds to a view model the caller
        /// already has instead of a default one.
        /// </summary>
        public ActivationPage(VM_Activation specificViewModel) : base(specificViewModel)
        {
            InitializeComponent();
        }
    }
}
