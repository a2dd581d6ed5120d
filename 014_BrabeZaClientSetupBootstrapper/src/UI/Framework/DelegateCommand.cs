/*
 * ICommand built from an action and an optional predicate, for use as a view-model command.
 * CanExecute asks the predicate, and Execute runs the action only when CanExecute allows it.
 * Re-querying is left to WPF's CommandManager instead of an event owned by the command.
 */
using System;
using System.Windows.Input;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested only when a predicate exists.
        /// With no predicate, CanExecute is always true, so subscribers are dropped and never
        /// notified.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }

            remove
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// Asks WPF to re-query every command, not only this one.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        /// <summary>
        /// Neither the predicate nor the action receives the parameter.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute?.Invoke();
            }
        }
    }
}
