/*
 * Runs a notification executer's check-and-show sequence, which subclasses customise by overriding
 * CanExecute, ShouldShow and OnExecute. Execute asks CanExecute first. When it is false, any
 * notification still recorded is closed through the provider. When it is true and ShouldShow
 * agrees, OnExecute runs only if no notification id is recorded, and the id it returns is stored.
 * Exceptions are logged and passed to the reporting service when one has been set. The caller gets
 * back whether the executer was enabled.
 */
using System;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter
{
    public abstract class NotificationExecuterBase : INotificationExecuter
    {
        public NotificationExecuterBase(INotificationProvider notificationProvider)
        {
            _notificationProvider = notificationProvider;
        }

        private readonly INotificationProvider _notificationProvider;

        /// <summary>
        /// Last shown notification's id
        /// </summary>
        protected string _lastShownNotificationId;

        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<NotificationExecuterBase>();
        /// <summary>
        /// The lock is static, so every executer instance shares it. It is taken only by the
        /// LastShownNotificationId accessors.
        /// </summary>
        private static readonly object _locker = new object();
        private IReportingService _reportingService;

        /// <summary>
        /// Get or set last shown notification id
        /// </summary>
        public string LastShownNotificationId
        {
            get
            {
                lock (_locker)
                {
                    return _lastShownNotificationId;
                }
            }
            set
            {
                lock (_locker)
                {
                    _lastShownNotificationId = value;
                }
            }
        }

        /// <summary>
        /// Specifes whether previous notification should be closed before showing new one
        /// </summary>
        public bool ShouldCloseAndShowAgain { get; protected set; }

        /// <summary>
        /// Notification message
        /// </summary>
        public IMessage Message { get; protected set; }

        /// <summary>
        /// Until this is called, Execute only logs exceptions and does not report them.
        /// </summary>
        public void SetReportingBehavior(IReportingService reportingService)
        {
            _reportingService = reportingService;
        }

        /// <summary>
        /// The default allows execution. Overrides AND their own conditions with this result.
        /// </summary>
        public virtual bool CanExecute()
        {
            return true;
        }

        public abstract string OnExecute();

        protected bool Execute()
        {
            var enabled = false;

            try
            {
                enabled = CanExecute();

                if (enabled)
                {
                    if (ShouldShow())
                    {
                        // Closing first clears the recorded id, so the empty-id check below passes
                        // and a fresh notification replaces the old one.
                        if (ShouldCloseAndShowAgain)
                        {
                            ClosePreviousNotification();
                        }

                        // While an id is recorded, OnExecute is skipped, so a shown notification
                        // is not shown again. Executers whose OnExecute returns string.Empty leave
                        // the id empty and can run on every trigger.
                        if (string.IsNullOrEmpty(_lastShownNotificationId))
                        {
                            // The message is initialised before OnExecute shows it. It is stamped
                            // with the returned id afterwards.
                            Message?.Init();

                            _lastShownNotificationId = OnExecute();

                            if (Message != null)
                            {
                                Message.Identifier = _lastShownNotificationId;
                            }
                        }
                    }
                }
                else
                {
                    // A disabled executer closes its previous notification, so a fixed
                    // notification disappears once its conditions no longer hold.
                    ClosePreviousNotification();
                }
            }
            catch (Exception exception)
            {
                Log.Error("Handling Execute method exception", exception);
                _reportingService?.ReportError(exception, null);
            }

            // Stays false if CanExecute itself throws. Is true whenever CanExecute passed, even if
            // ShouldShow declined or a later step threw.
            return enabled;
        }

        public virtual bool ShouldShow()
        {
            return true;
        }

        protected void ClosePreviousNotification()
        {
            // Does nothing when no id is recorded. Executers built with a null provider therefore
            // never reach the provider as long as their OnExecute returns an empty id.
            if (!string.IsNullOrEmpty(_lastShownNotificationId))
            {
                _notificationProvider.Close(_lastShownNotificationId);
                _lastShownNotificationId = string.Empty;
            }
        }
    }
}
