using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter
{
    /// <summary>
    /// The members of NotificationExecuterBase that the factory, the discoverer and the action
    /// executer use.
    /// </summary>
    public interface INotificationExecuter
    {
        IMessage Message { get; }
        string LastShownNotificationId { get; set; }
        void SetReportingBehavior(IReportingService reportingService);
        bool CanExecute();
        bool ShouldShow();
        string OnExecute();
    }
}
