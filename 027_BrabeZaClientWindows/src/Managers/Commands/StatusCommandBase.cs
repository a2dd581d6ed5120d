
/*
 * Commands tied to one fixed status: each status update sets IsEnabled to true exactly when the
 * new status Equals that status.
 */
namespace BrabeZa.Client.Windows.Managers.Commands
{
    public abstract class StatusCommandBase<TStatus> : CommandBase<TStatus>
    {
        public TStatus Status { get; }

        public StatusCommandBase(TStatus status)
        {
            Status = status;
        }

        public override void AdjustForStatus(TStatus applicationStatus)
        {
            IsEnabled = Status.Equals(applicationStatus);
        }
    }
}
