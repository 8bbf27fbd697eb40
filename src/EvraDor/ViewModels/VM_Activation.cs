/*
 * Collects a four-character activation code from keystrokes caught on every Window, holding each
 * character in one of four slots that read "-" while empty, and sends the joined code with the
 * security GUIDs to the hub when ActivateCommand runs. The constructor wires the command and
 * keyboard handlers only outside design time, then loads users and, when the application is
 * already activated, moves on to the synchronize page.
 */
using EvraDor.DI;
using EvraDor.HUB;
using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using Microsoft.EntityFrameworkCore;
using PRITENIX;
using Sentry.Protocol;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace EvraDor.ViewModels
{
    public class VM_Activation : VM_base
    {
        /// <summary>
        /// A slot holding "-" counts as empty; the key handlers below test for that exact value to
        /// find where to write or erase.
        /// </summary>
        string code_1 = "-";
        public string Code_1 { get => code_1; set { if (code_1 == value) return; code_1 = value; OnPropertyChanged(); } }
        string code_2 = "-";
        public string Code_2 { get => code_2; set { if (code_2 == value) return; code_2 = value; OnPropertyChanged(); } }
        string code_3 = "-";
        public string Code_3 { get => code_3; set { if (code_3 == value) return; code_3 = value; OnPropertyChanged(); } }
        string code_4 = "-";
        public string Code_4 { get => code_4; set { if (code_4 == value) return; code_4 = value; OnPropertyChanged(); } }
        bool activationisrunning = false;
        public bool ActivationIsRunning { get => activationisrunning; set { if (activationisrunning == value) return; activationisrunning = value; OnPropertyChanged(); } }




        ICommand _activateCommand;
        public ICommand ActivateCommand { get => _activateCommand; set { if (object.Equals(_activateCommand, value)) return; _activateCommand = value; OnPropertyChanged(); } }


        public VM_Activation()
        {
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                ActivateCommand = new RelayParameterizedCommand(async (parameter) => await ActivateAsync(parameter));
                keyboardcapturing();
            }

            bool inchache;
            // Runs even in the designer, since it sits outside the design-time check.
            DI.DI.VM_APP.setUsers(out inchache);

            if (DI.DI.VM_APP.isActivated)
            {
                // Navigation is queued on a thread-pool task, so the constructor returns without
                // waiting for GoToPage.
                Task.Run(() => { DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.Synchronize); });
            }

        }

        public async Task ActivateAsync(object parameter)
        {
            await RunCommandAsync(() => ActivationIsRunning, async () =>
            {
                // Empty slots are sent as they are: with only A and B typed the code string is
                // "AB--".
                HUB.HUB.APP_HUB.CLIENT__FOR_HUB__RequestActivation(SecurityNew.GetActiveGuid(), SecurityNew.GetNextGuid(), SecurityNew.StaticGuid, Code_1 + Code_2 + Code_3 + Code_4, "");
            });

        }

        public async Task RegisterAsync()
        {


            DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.SelectCustomer);
            await Task.Delay(1);
        }

        private void keyboardcapturing()
        {
            // Class handlers apply to every Window instance, not only the one showing this view
            // model.
            EventManager.RegisterClassHandler(typeof(Window), UIElement.PreviewTextInputEvent, new TextCompositionEventHandler(PreviewTextInput));
            EventManager.RegisterClassHandler(typeof(Window), UIElement.KeyUpEvent, new KeyEventHandler(keyUp));


        }



        void keyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // One key release clears only the last filled slot, working back from Code_4, so
                // four presses empty a full code.
                if (Code_4 != "-") { Code_4 = "-"; return; }
                if (Code_3 != "-") { Code_3 = "-"; return; }
                if (Code_2 != "-") { Code_2 = "-"; return; }
                if (Code_1 != "-") { Code_1 = "-"; return; }

            }
        }
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text?.Length > 0)
            {
                // Only the first character of the input is used, uppercased before the ASCII
                // letter-or-digit check, so "x" becomes "X" and accented letters are rejected.
                string txt = e.Text.Substring(0, 1).ToUpper();
                Regex rgx = new Regex("^[a-zA-Z0-9]*$");
                if (rgx.IsMatch(txt))
                {
                    if (Code_1 == "-") Code_1 = e.Text.Substring(0, 1).ToUpper();
                    else if (Code_2 == "-") Code_2 = e.Text.Substring(0, 1).ToUpper();
                    else if (Code_3 == "-") Code_3 = e.Text.Substring(0, 1).ToUpper();
                    else Code_4 = e.Text.Substring(0, 1).ToUpper();
                }

            }
        }
    }
}
