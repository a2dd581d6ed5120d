using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public sealed class StatusTextCommand : StatusCommandBase<ApplicationStatus>
    {
        /// <summary>
        /// Starts hidden and disabled; it is only a text label and never acts.
        /// </summary>
        public StatusTextCommand(ApplicationStatus status) : base(status)
        {
            IsVisible = false;
            IsEnabled = false;
        }

        public override void Execute(object parameter)
        {

        }

        /// <summary>
        /// Becomes visible for its own status and is hidden again for any other status.
        /// </summary>
        public override void AdjustForStatus(ApplicationStatus applicationStatus)
        {
            IsVisible = applicationStatus == Status;
        }
    }
}
