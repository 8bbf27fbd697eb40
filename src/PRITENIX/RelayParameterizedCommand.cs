/*
 * Wraps an action that receives the command parameter as a command that is always enabled and
 * never raises CanExecuteChanged.
 */
using System;

namespace PRITENIX
{
    public class RelayParameterizedCommand : System.Windows.Input.ICommand
    {
        private Action<object> mAction;

        public event EventHandler CanExecuteChanged = (sender, e) => { };

        public RelayParameterizedCommand(Action<object> action)
        {
            mAction = action;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            mAction(parameter);
        }
    }
}
