using PRITENIX;
using System.Windows;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// View model okna: minimální rozměry a výška titulku.
    /// </summary>
    public class WindowViewModel : VM_base
    {
        public double WindowMinimumWidth { get; set; } = 800;

        public double WindowMinimumHeight { get; set; } = 500;

        public int TitleHeight { get; set; } = 42;

        public WindowViewModel(Window window)
        {
        }
    }
}
