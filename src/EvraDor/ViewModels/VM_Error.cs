/*
 * Error screen view model that offers two commands, restart and reset, both of which end the
 * current process. Each one queues RestartOrReset on the UI dispatcher. That method releases the
 * single-instance mutex, starts a hidden cmd.exe to relaunch the executable after a short delay,
 * and then kills itself. Reset differs only in passing an extra argument to the new instance.
 */
using EvraDor.E;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using PRITENIX;
using System.Windows;

namespace EvraDor.ViewModels
{
    public class VM_Error : VM_base
    {
        public ICommand? App_Restart { get => _App_Restart1; set { if (object.Equals(_App_Restart1, value)) return; _App_Restart1 = value; OnPropertyChanged(nameof(App_Restart)); } }ICommand _App_Restart1;
        public ICommand? App_Reset { get => _App_Reset1; set { if (object.Equals(_App_Reset1, value)) return; _App_Reset1 = value; OnPropertyChanged(nameof(App_Reset)); } }ICommand _App_Reset1;
        public VM_Error() 
        { 
            App_Restart = new RelayCommand(async() => { await _App_Restart(); }); 
            App_Reset = new RelayCommand(async() => { await _App_Reset(); }); 
        }

        /// <summary>
        /// Read on every access from the shared application view model, so it reflects that
        /// object's current error type rather than a copy taken at construction.
        /// </summary>
        public ApplicationErrors APP_Error_Type => DI.DI.VM_APP.APP_Error_type;
        const bool bDeleteDatabaseAndRestart = true;
        const bool bRestart = false;

        public async Task _App_Restart()
        {
            await Application.Current.Dispatcher.Invoke(async () => { RestartOrReset(bRestart); });
        }
        public async Task _App_Reset()
        {
            await Application.Current.Dispatcher.Invoke(async () => { RestartOrReset(bDeleteDatabaseAndRestart); });
        }

        private void RestartOrReset(bool bReset)
        {
            // The mutex is released before the relaunch so the new instance, started about a
            // second later, does not find it still held.
            DI.DI.VM_APP.SingleInstanceMutex.ReleaseMutex();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            // The choice command with default Y and a one-second timeout acts as a delay. Only
            // after it does START launch this same executable, whose path is quoted so spaces in
            // it survive.
            startInfo.Arguments = "/C choice /C Y /N /D Y /T 1 & START \"\" \"" + Environment.ProcessPath + "\"";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;
            startInfo.FileName = "cmd.exe";
            if(bReset)
            {
                // Appended after the quoted path, so the flag reaches the relaunched program as
                // its argument, not cmd.exe.
                startInfo.Arguments += " -resetdatabases";
            }
            Process.Start(startInfo);

            // The process is killed rather than closed normally, so no shutdown code of this
            // process runs after the relaunch is queued.
            Process.GetCurrentProcess().Kill();
        }
    }
}
