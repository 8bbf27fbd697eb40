using PRITENIX;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// View model nastavení (DI.DI.ViewModelSettings).
    /// </summary>
    public class SettingsViewModel : VM_base
    {
    }
}
