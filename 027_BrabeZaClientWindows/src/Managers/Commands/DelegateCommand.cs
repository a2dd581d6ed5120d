/*
 * Wraps a parameterless method as an ICommand: Execute ignores its parameter and calls the stored
 * method, and CanExecute always returns true.
 */
using System;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public class DelegateCommand : ICommand
    {
        public DelegateCommand(ExecuteMethod exec)
        {
            // A null exec is stored as is, so Execute would then throw a NullReferenceException.
            methodToExecute = exec;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            methodToExecute();
        }

        public delegate void ExecuteMethod();

        private ExecuteMethod methodToExecute;

    }
}
