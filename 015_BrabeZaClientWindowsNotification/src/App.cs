/*
 * Starts the notification process. OnStartup takes a named mutex and builds the container from the
 * client's setup plus this app's services and notification registrations. It then hooks toast
 * activation and initialises the core service. A start with arguments runs them through
 * SimulatorService and shuts down. A plain start resolves the executer factory, initialises the
 * notifications and keeps running until something calls Shutdown. A second start with no arguments
 * that no toast launched ends at once.
 */
using System;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using Microsoft.Toolkit.Uwp.Notifications;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Braze;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.PasswordManager;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.NotificationSetting;
using BrabeZa.Client.Windows.Notification.App.Notifications.Initializers;
using BrabeZa.Client.Windows.Notification.App.PopupSupport;
using BrabeZa.Client.Windows.Notification.App.Services;

namespace BrabeZa.Client.Windows.Notification.App
{
    /// <summary>
    /// BrabeZaNotificationService's start: the client's container (027) plus the notification
    /// services, the toast activation hook, the toasts left in the history, and the simulator verb
    /// given as the first argument. One instance watches; a start with a verb only runs the verb.
    /// </summary>
    public class App : Application
    {
        private static readonly ILog Log = LogManager.GetLogger<App>();

        /// <summary>
        /// Only the first instance owns the mutex. Every started process keeps its handle until
        /// OnExit.
        /// </summary>
        private Mutex _instanceMutex;

        /// <summary>
        /// Set once in OnStartup and left null in a duplicate start that shut down early. The toast
        /// handler and Caliburn's IoC both resolve through it.
        /// </summary>
        public static AdvancedContainer Container { get; private set; }

        [STAThread]
        public static void Main()
        {
            // OnExplicitShutdown keeps the app alive with no window open. It ends only through
            // Shutdown, as after a verb or a duplicate start.
            new App { ShutdownMode = ShutdownMode.OnExplicitShutdown }.Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // isFirstInstance is false when a mutex of this name already exists; this process then
            // does not own it.
            _instanceMutex = new Mutex(true, "BrabeZaNotificationService", out var isFirstInstance);
            // A duplicate start still goes on if it carries a verb or was launched by a toast. The
            // simulator verb or the click is then handled in this process.
            if (!isFirstInstance && e.Args.Length == 0 && !ToastNotificationManagerCompat.WasCurrentProcessToastActivated())
            {
                Shutdown();
                return;
            }

            // Caliburn.Micro's UI-thread helpers go through PlatformProvider.Current, so the XAML
            // provider is set before any service is created.
            PlatformProvider.Current = new XamlPlatformProvider();

            Container = new AdvancedContainer();
            ContainerInitializer.SetupContainer(Container);
            // From here on, Caliburn's static IoC resolves through this container, so code using
            // IoC works only after these lines.
            IoC.GetInstance = Container.GetInstance;
            IoC.GetAllInstances = service => Container.GetAllInstances(service);
            IoC.BuildUp = Container.BuildUp;
            // Runs after the client's setup, so these registrations go into the same container.
            RegisterNotifications(Container);

            // The initializer registers now but is initialised only at the end of a plain start; a
            // verb start never initialises it.
            var notificationInitalizer = new NotificationInitalizer();
            notificationInitalizer.Register(Container);

            // Attached in every run that passes the mutex check, verb runs included.
            ToastNotificationManagerCompat.OnActivated += OnToastActivated;
            // Core initialisation happens in both paths, before a verb runs and before the
            // executers are built.
            Container.GetInstance<IApplicationCoreService>().Initialize();

            // The client's simulator starts the app with one verb and waits for it to exit.
            if (e.Args.Length > 0)
            {
                SimulatorService.ExecuteArgs(e.Args);
                // Shutdown follows right after the verb, so a verb start never builds the executer
                // factory or initialises the notifications.
                Shutdown();
                return;
            }

            // The factory takes every executer, so building it starts each one's watch.
            Container.GetInstance<INotificationExecuterFactory>();
            notificationInitalizer.Initialize();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Closing the handle lets a later start become the first instance once no other
            // process still holds the name.
            _instanceMutex?.Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// Public and static, so it can be called on any AdvancedContainer. It maps each interface
        /// to its class through SyncSingleton, ending with the factory that OnStartup resolves to
        /// start the executers.
        /// </summary>
        public static void RegisterNotifications(AdvancedContainer container)
        {
            container.SyncSingleton<INotificationSettingsService, NotificationSettingsService>();
            container.SyncSingleton<IClientUIService, ClientUIService>();

            container.SyncSingleton<IViewManager, ViewManager>();
            container.SyncSingleton<ILanguageResourceLoader, LanguageResourceLoader>();
            container.SyncSingleton<IPopupNotificationProvider, PopupNotificationProvider>();

            // Executers come in groups: connection status, subscription, free trial, OEM, password
            // manager and the last single one.
            container.SyncSingleton<IStatusConnectedNotificationExecuter, StatusConnectedNotificationExecuter>();
            container.SyncSingleton<IStatusConnectingNotificationExecuter, StatusConnectingNotificationExecuter>();
            container.SyncSingleton<IStatusReconnectingNotificationExecuter, StatusReconnectingNotificationExecuter>();
            container.SyncSingleton<IStatusConnectionErrorNotificationExecuter, StatusConnectionErrorNotificationExecuter>();
            container.SyncSingleton<IStatusConnectionLimitReachedNotificationExecuter, StatusConnectionLimitReachedNotificationExecuter>();
            container.SyncSingleton<IStatusDisconnectedNotificationExecuter, StatusDisconnectedNotificationExecuter>();

            container.SyncSingleton<ISubscriptionExpiredNotificationsExecuter, SubscriptionExpiredNotificationsExecuter>();
            container.SyncSingleton<ISubscriptionExpiringNotificationsExecuter, SubscriptionExpiringNotificationsExecuter>();
            container.SyncSingleton<IPaymentFailedNotificationsExecuter, PaymentFailedNotificationsExecuter>();
            container.SyncSingleton<IResetSubscriptionNotificationsExecuter, ResetSubscriptionNotificationsExecuter>();

            container.SyncSingleton<IFreeTrialExpiredJustNowNotificationExecuter, FreeTrialExpiredJustNowNotificationExecuter>();
            container.SyncSingleton<IFreeTrialOneDayBeforeExpireNotificationExecuter, FreeTrialOneDayBeforeExpireNotificationExecuter>();
            container.SyncSingleton<IFreeTrialHasntConnectedYetNotificationExecuter, FreeTrialHasntConnectedYetNotificationExecuter>();
            container.SyncSingleton<IFreeTrialOneDayAfterStartedNotificationExecuter, FreeTrialOneDayAfterStartedNotificationExecuter>();
            container.SyncSingleton<IFreeTrialTwoDaysAfterExpiredNotificationExecuter, FreeTrialTwoDaysAfterExpiredNotificationExecuter>();
            container.SyncSingleton<IFreeTrialSevenDaysAfterExpiredNotificationExecuter, FreeTrialSevenDaysAfterExpiredNotificationExecuter>();
            container.SyncSingleton<IFreeTrialFourteenDaysAfterExpiredNotificationExecuter, FreeTrialFourteenDaysAfterExpiredNotificationExecuter>();

            container.SyncSingleton<ICancelOemNotActivatedNotificationsExecuter, CancelOemNotActivatedNotificationsExecuter>();
            container.SyncSingleton<IOemNotActivatedNotificationsExecuter, OemNotActivatedNotificationsExecuter>();
            container.SyncSingleton<IOemUnsecureNetworkNotificationsExecuter, OemUnsecureNetworkNotificationsExecuter>();
            container.SyncSingleton<IOemSecureNetworkNotificationsExecuter, OemSecureNetworkNotificationsExecuter>();

            container.SyncSingleton<IPasswordManagerNotificationsExecuter, PasswordManagerNotificationsExecuter>();
            container.SyncSingleton<IBrazeNotificationExecuter, BrazeNotificationExecuter>();

            container.SyncSingleton<INotificationExecuterFactory, NotificationExecuterFactory>();
        }

        /// <summary>
        /// A toast button's argument is "MessageTypeName#action" (UIMessageAction.Arg); a click on
        /// the toast itself carries no action and does nothing.
        /// </summary>
        private void OnToastActivated(ToastNotificationActivatedEventArgsCompat e)
        {
            // A limit of 2 keeps any further '#' in the action, so "Type#open#x" gives "Type" and
            // "open#x". A null argument, or one with no '#', yields no pair and is ignored.
            var parts = e.Argument?.Split('#', 2);
            if (parts == null || parts.Length != 2)
            {
                return;
            }

            Log.Info($"Toast button {e.Argument} clicked");
            // OnActivated can be raised off the UI thread, so the executer runs on the app's
            // dispatcher. Invoke blocks until it finishes.
            Dispatcher.Invoke(() =>
                Container.GetInstance<IToastMessageActionExecuter>().ExecuteMessageAction(parts[0], parts[1]));
        }
    }
}
