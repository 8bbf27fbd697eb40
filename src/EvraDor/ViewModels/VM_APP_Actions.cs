/*
 * Holds an entry code and a busy flag for one view, and exposes OkCommand, which sends the app to
 * the customer-selection page through the shared DI.DI.VM_APP navigator. The class derives from
 * PRITENIX.VM_base rather than VM_APP_base, so it declares its own Code and ActivationIsRunning
 * and gets none of the shared navigation commands. ActivateAsync runs under the
 * ActivationIsRunning flag, waits five seconds and then opens the Info page.
 */
namespace EvraDor.ViewModels
{
    using EvraDor.DataModels;
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;

    public class VM_APP_Actions : PRITENIX.VM_base
    {
        string code;

        public string Code
        {
            get { return code; }
            set
            {
                // Ordinal comparison means a change in letter case alone counts as a new value; an
                // equal value returns early, so no PropertyChanged is raised.
                if (String.Equals(code, value, StringComparison.Ordinal))
                    return;
                else
                {
                    code = value;
                    OnPropertyChanged("Code");
                }
            }
        }

        bool activationIsRunning;

        public bool ActivationIsRunning
        {
            get { return activationIsRunning; }
            set
            {
                if (activationIsRunning == value)
                    return;
                else
                {
                    activationIsRunning = value;
                    OnPropertyChanged("ActivationIsRunning");
                }
            }
        }

        System.Windows.Input.ICommand okCommand;

        public System.Windows.Input.ICommand OkCommand
        {
            get { return okCommand; }
            set
            {
                if (Object.Equals(okCommand, value))
                    return;
                else
                {
                    okCommand = value;
                    OnPropertyChanged("OkCommand");
                }
            }
        }


        public VM_APP_Actions()
        {
            bool isInDesignMode = System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
            OkCommand = new PRITENIX.RelayCommand(async () =>
            {
                await OkAsync();
            });


        }

        public async Task ActivateAsync(object parameter)
        {
            // ActivationIsRunning is handed over as a lambda together with the work, which is a
            // 5000 ms wait followed by the switch to the Info page.
            await base.RunCommandAsync(() => ActivationIsRunning, async () =>
            {
                await Task.Delay(5000);
                DI.DI.VM_APP.GoToPage(ApplicationPage.Info);
            });
        }
        public async Task OkAsync()
        {
            // Navigation runs before the one-millisecond delay, so the page has already changed
            // when the method first yields.
            DI.DI.VM_APP.GoToPage(ApplicationPage.SelectCustomer);
            await Task.Delay(1);

        }


    }




}
