/*
 * Shows password manager tip toasts each time the toast manager's IsActive stream emits true. Each
 * trigger goes through the base Execute on the dispatcher. Because ShouldCloseAndShowAgain is set,
 * the previous tip is closed before a new one is shown. After each show the manager is switched to
 * its next tip, so repeated activations step through the tips. On an original OEM installation
 * CanExecute fails, so any tip still shown is closed.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.PasswordManager;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.PasswordManager
{
    /// <summary>
    /// Notification handler responsible for showing notification that inform
    /// users how to use password manager
    /// </summary>
    public class PasswordManagerNotificationsExecuter : NotificationExecuterBase, IPasswordManagerNotificationsExecuter
    {
        private readonly INotificationProvider _notificationProvider;
        private readonly ISettingsService _settingsService;
        private readonly IPwmToastManager _pwmToastManager;

        public PasswordManagerNotificationsExecuter(
            INotificationProvider notificationProvider,
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISettingsService settingsService,
            IPwmToastManager pwmToastManager,
            ISyncContext syncContext)
            : base(notificationProvider)
        {
            // The base class keeps its provider private, so this class stores its own reference
            // for Show and rejects null up front.
            _notificationProvider = notificationProvider ?? throw new ArgumentNullException(nameof(notificationProvider));
            _settingsService = settingsService;
            _pwmToastManager = pwmToastManager ?? throw new ArgumentNullException(nameof(pwmToastManager));

            // The message is built once here. The base class re-initialises it before every show.
            Message = new PasswordManagerMessage(languageService, sideStorage, settingsService, pwmToastManager);
            // Makes every activation replace the current tip instead of being skipped while one is
            // still recorded.
            ShouldCloseAndShowAgain = true;

            // Only true values trigger. An error from the stream is swallowed, and under Rx it
            // ends the subscription, so no further activations arrive.
            pwmToastManager.IsActive
                .Where(isActive => isActive)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(_ => Execute(), ex => { return; });
        }

        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<PasswordManagerNotificationsExecuter>();

        /// <summary>
        /// Tips are never shown on an original IXVEVO OEM installation.
        /// </summary>
        public override bool CanExecute()
        {
            bool isHPOemOriginalInstallation = _settingsService.Oem.IsHpOemOriginalInstallation();

            return base.CanExecute() && !isHPOemOriginalInstallation;
        }

        public override string OnExecute()
        {
            Log.Info("Showing toast notification");
            // The returned id is recorded by the base class and later used to close this toast.
            var result = _notificationProvider.Show(Message);

            Log.Info("Switching to the next toast notification");
            // Runs only after Show returns. If Show throws, the manager stays on the same tip and
            // Execute logs the exception.
            _pwmToastManager.SwitchToNext();

            return result;
        }
    }
}
