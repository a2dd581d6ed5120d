using System;
using System.ComponentModel;

namespace BrabeZa.Client.Windows.Notification.App
{
    /// <summary>
    /// What the notification app knows of the client UI process, and how it opens it.
    /// </summary>
    public interface IClientUIService : INotifyPropertyChanged
    {
        bool IsClientAppForeground { get; }
        /// <summary>
        /// Start time of the running client UI; null while it doesn't run.
        /// </summary>
        DateTime? StartingTimeOfClientApp { get; }
        /// <summary>
        /// Set to the start time of a client UI that started while this app runs.
        /// </summary>
        DateTime? UIHasJustLaunched { get; }
        void OpenClientApp();
        void OpenClientAppPaymentFailed();
        void OpenClientAppUnsecureNetwork(string networkName);
    }
}
