/*
 * Wraps a parameterless action as a command that is enabled when no predicate was given, and
 * otherwise as the predicate says.
 */
using System;

namespace PRITENIX
{
    public class RelayCommand : System.Windows.Input.ICommand
    {
        private Action mAction;
        private Func<bool> mCanExecute;

        /// <summary>
        /// Nothing in this class raises it.
        /// </summary>
        public event EventHandler CanExecuteChanged = (sender, e) => { };

        public RelayCommand(Action action)
        {
            mAction = action;
        }

        public RelayCommand(Action action, Func<bool> canExecute)
        {
            mAction = action;
            mCanExecute = canExecute;
        }

        public bool CanExecute(object parameter) => mCanExecute?.Invoke() ?? true;

        public void Execute(object parameter)
        {
            mAction();
        }
    }
}
