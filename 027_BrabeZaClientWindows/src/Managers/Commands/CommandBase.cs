/*
 * Defines a WPF command base whose CanExecute mirrors an IsEnabled flag. Changing the flag raises
 * CanExecuteChanged on the UI thread, and AdjustForStatus lets subclasses recompute their state
 * when the application status changes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public abstract class CommandBase<TStatus> : IOurCommand<TStatus>, ICommand
    {
        public abstract void Execute(object parameter);

        public virtual bool CanExecute(object parameter)
        {
            return IsEnabled;
        }

        private bool _isEnabled;

        public bool IsVisible { get; set; }

        public FontWeight? FontWeight { get; set; }

        /// <summary>
        /// Setting the same value again is ignored, so listeners are notified only on a real
        /// change.
        /// </summary>
        public virtual bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (Equals(_isEnabled, value))
                {
                    return;
                }
                _isEnabled = value;
                RaiseCanExecuteChangedSafe();
            }
        }

        protected void RaiseCanExecuteChangedSafe()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                // The handler is copied before the null check and invoked through Caliburn's
                // UI-thread helper, so the flag can be set from any thread.
                Caliburn.Micro.Execute.OnUIThreadAsync(async () => handler(this, EventArgs.Empty));
            }
        }

        public event EventHandler CanExecuteChanged;

        public virtual void AdjustForStatus(TStatus applicationStatus)
        {
            IsEnabled = true;
        }

        public Func<string> Title { get; set; }
        public Func<string> GroupName { get; set; }
        public string Key { get; set; }
    }
}
