using PRITENIX;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// View model servisní stránky PageClient.
    /// </summary>
    public class ClientMainWindowViewModel : VM_base
    {
    }
}
