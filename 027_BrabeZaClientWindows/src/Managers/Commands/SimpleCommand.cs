/*
 * Commands that run a supplied delegate when executed and do nothing if none is set.
 */
using System;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public class SimpleCommand : CommandBase<ApplicationStatus>
    {
        public SimpleCommand()
        {
            this.IsVisible = true;
        }

        public Action Action { get; set; }
        public override void Execute(object parameter)
        {
            Action?.Invoke();
        }
    }

    /// <summary>
    /// Same delegate behaviour, but enabled only while the application status equals the one given
    /// to the constructor.
    /// </summary>
    class SimpleStatusCommand : StatusCommandBase<ApplicationStatus>
    {
        public Action Action { get; set; }
        public override void Execute(object parameter)
        {
            Action?.Invoke();
        }

        public SimpleStatusCommand(ApplicationStatus status) : base(status)
        {
        }
    }
}
