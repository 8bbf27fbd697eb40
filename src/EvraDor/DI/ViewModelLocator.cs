/*
 * Gives XAML one static Instance whose read-only properties forward to view models held as static
 * members of DI.DI. Each property re-reads its DI.DI member on every access, so nothing is cached
 * here.
 */
using System.Windows;
using EvraDor.DI;
using EvraDor.ViewModels;
using EvraDor.Views;
using EvraDor.WPFViewModels;

namespace EvraDor
{
    public class ViewModelLocator
    {
        public static ViewModelLocator Instance { get; private set; } = new ViewModelLocator();
        public VM_Application ApplicationViewModel => DI.DI.VM_APP;
        public VM_NavigationList VM_Navigation => DI.DI.VM_NAV;
        public VM_APP_Sortiment VM_Sortiment => DI.DI.VM_APP_Sortiment_SINGLETON;
        public VM_APP_Rewards VM_Rewards => DI.DI.VM_APP_REWARDS_INSTANCE;
        public SettingsViewModel SettingsViewModel => DI.DI.ViewModelSettings;

    }
}
