/*
 * Supplies INotifyPropertyChanged for view models, plus a guard that runs an async command only
 * while a named bool flag is false and holds the flag true until the command ends.
 * VM_Datagrid_base adds search commands and debounces interrupted searches with a 200 ms
 * dispatcher timer, which runs the derived search once calls stop for that long.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.IO.Compression;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;


namespace PRITENIX
{
    // INotifyPropertyChanged 
    // https://docs.microsoft.com/en-us/dotnet/desktop/wpf/data/how-to-implement-property-change-notification?view=netframeworkdesktop-4.8#example
    public partial class VM_base : INotifyPropertyChanged
    {
        public VM_base() { }

        #region Property Changes

        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Returns false and raises nothing when the default comparer finds the values equal; e.g.
        /// setting 5 over 5 changes nothing, while 6 over 5 stores 6, notifies and returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) { return false; }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion

        #region Commands
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

        /// <summary>
        /// Run asynchronous command
        /// </summary>
        protected async Task RunCommandAsync(Expression<Func<bool>> updatingFlag, Func<Task> action)
        {
            // The flag is checked and set under one lock so two callers cannot both see false; the
            // action runs outside the lock because await is not allowed inside a lock statement.
            lock (mPropertyValueCheckLock) // Check flag
            {
                if (updatingFlag.GetPropertyValue()) { return; } // used lock
                updatingFlag.SetPropertyValue(true);
            }
            // The flag is cleared in finally, so an exception from action still frees the command
            // for the next call.
            try { await action(); }
            finally { updatingFlag.SetPropertyValue(false); }
        }

        /// <summary>
        /// Same guard, but returns the action's result; a call made while the flag is set returns
        /// defaultValue at once without running action.
        /// </summary>
        protected async Task<T> RunCommandAsync<T>(Expression<Func<bool>> updatingFlag, Func<Task<T>> action, T defaultValue = default(T))
        {
            lock (mPropertyValueCheckLock) // Check flag
            {
                if (updatingFlag.GetPropertyValue())
                {
                    return defaultValue;
                } // used lock
                updatingFlag.SetPropertyValue(true);
            }
            try { return await action(); }
            finally { updatingFlag.SetPropertyValue(false); }
        }
        protected object mPropertyValueCheckLock = new object();
        #endregion
    }

    public abstract class VM_Datagrid_base : VM_base
    {
        #region COMMANDS
        private ICommand mSearch_Interupt;
        public ICommand Search_Interupt { get { return mSearch_Interupt; } set { if (Equals(mSearch_Interupt, value)) return; mSearch_Interupt = value; OnPropertyChanged("Search_Interupt"); } }

        private ICommand mSearch_Execute;
        public ICommand Search_Execute { get { return mSearch_Execute; } set { if (Equals(mSearch_Execute, value)) return; mSearch_Execute = value; OnPropertyChanged("Search_Execute"); } }
        
        private ICommand mSearch_Reset;
        public ICommand Search_Reset { get { return mSearch_Reset; } set { if (Equals(mSearch_Reset, value)) return; mSearch_Reset = value; OnPropertyChanged("Search_Reset"); } }
        #endregion



        #region COMMANDS ACTIONS
        public VM_Datagrid_base()
        {           
            // Each command runs an async lambda, so Execute returns before the search finishes.
            Search_Execute          = new PRITENIX.RelayCommand(async () => await _Search_Execute());
            Search_Reset            = new PRITENIX.RelayCommand(async () => await _Search_Reset());
            Search_Interupt         = new PRITENIX.RelayCommand(async () => await _Search_Interupt());
            // Created without a dispatcher argument, so it ticks on the dispatcher of the thread
            // running the constructor.
            Timer = new DispatcherTimer();
            Timer.Tick += Timer_Tick;
            Timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
        }
        protected abstract Task _Search_Reset();
        protected abstract Task _Search_Execute();
        /// <summary>
        /// Stop followed by Start restarts the 200 ms countdown, so repeated calls keep pushing the
        /// search back until 200 ms pass without one.
        /// </summary>
        private Task _Search_Interupt()
        {
            Timer.Stop();
            Timer.Start();
            return Task.CompletedTask;
        }
        private DispatcherTimer Timer;
        #endregion

        private string _Fulltext;
        public string Fulltext
        {
            get { return _Fulltext; }
            set
            {
                if (_Fulltext == value) return;
                _Fulltext = value; OnPropertyChanged("Fulltext");
            }
        }
        private async void Timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer fires once per restart instead of every 200 ms.
            Timer.Stop();
            await _Search_Execute();
        }
    }
}
