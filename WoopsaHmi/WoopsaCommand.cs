/*
 * Wraps a delegate as an ICommand: Execute passes its parameter to the delegate given at
 * construction, CanExecute always returns true, and OnCanExecuteChanged lets callers raise
 * CanExecuteChanged themselves.
 */
using System;
using System.Windows.Input;

namespace WoopsaHmi
{
    public class WoopsaCommand : ICommand
    {
        public WoopsaCommand(Action<object> executeMethod)
        {
            ExecuteMethod = executeMethod;
        }

        public void Execute(object parameter)
        {
            ExecuteMethod(parameter);
        }

        public Action<object> ExecuteMethod { get; private set; }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void OnCanExecuteChanged()
        {
            // Reading the event into a local first means a handler removed on another thread
            // between the check and the call cannot leave a null to invoke.
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
