/*
 * Wraps two optional delegates as an ICommand whose enabled state is re-queried whenever WPF's
 * CommandManager raises RequerySuggested.
 */
using System;
using System.Windows.Input;

namespace Simple.FileFunctions
{
    /// <summary>
    /// A command made of two delegates. Its CanExecuteChanged follows CommandManager, so
    /// CommandManager.InvalidateRequerySuggested() re-queries every SimpleCommand.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        public Predicate<object> CanExecuteDelegate { get; set; }
        public Action<object> ExecuteDelegate { get; set; }

        public bool CanExecute(object parameter)
        {
            // A missing CanExecuteDelegate leaves the command enabled, and a missing
            // ExecuteDelegate makes Execute do nothing.
            return CanExecuteDelegate == null || CanExecuteDelegate(parameter);
        }

        public void Execute(object parameter)
        {
            if (ExecuteDelegate != null)
                ExecuteDelegate(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are handed to CommandManager rather than stored, so this class never raises
            // the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
