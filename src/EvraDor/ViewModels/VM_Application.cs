using EvraDor.DataModels;
using PRITENIX;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Hlavní view model aplikace (DI.DI.VM_APP): navigace mezi stránkami.
    /// </summary>
    public partial class VM_Application : VM_base
    {
        /// <summary>Mutex jediné běžící instance; VM_Error jej uvolní před restartem.</summary>
        public Mutex SingleInstanceMutex;

        ApplicationPage _currentPage = ApplicationPage.Synchronize;
        public ApplicationPage CurrentPage { get => _currentPage; set { _currentPage = value; OnPropertyChanged(); } }

        VM_base _currentPageViewModel;
        public VM_base CurrentPageViewModel { get => _currentPageViewModel; set { if (object.Equals(_currentPageViewModel, value)) return; _currentPageViewModel = value; OnPropertyChanged(); } }

        /// <summary>
        /// Přepne na stránku, volitelně s vlastním view modelem a se zpožděním v ms.
        /// </summary>
        public void GoToPage(ApplicationPage page, VM_base viewModel = null, int delay = 0)
        {
            if (delay > 0)
            {
                // Re-enters with no delay, so the switch happens when the timer fires. This call
                // returns at once, and the task is never awaited.
                Task.Delay(delay).ContinueWith(t => GoToPage(page, viewModel));
                return;
            }
            // The view model is set before the page, so handlers of the CurrentPage change already
            // see it. A null argument clears it.
            CurrentPageViewModel = viewModel;
            CurrentPage = page;
        }
    }
}
