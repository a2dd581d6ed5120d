using System;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform;
using H.NotifyIcon;
using BrabeZa.Client.Windows.Managers.ErrorReporting;
using BrabeZa.Client.Windows.Managers.PreferencesHandlers;
using BrabeZa.Client.Windows.X3;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// The client's start: builds the container with every registration, hands it to Caliburn's
    /// IoC, routes Execute.OnUIThread to the dispatcher, installs the crash handler, binds autorun
    /// to the preferences, activates the UI language, puts up the tray icon and shows the shell
    /// (whose constructor starts the state machine).
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            PlatformProvider.Current = new XamlPlatformProvider();

            var container = new AdvancedContainer();
            ContainerInitializer.SetupContainer(container);
            IoC.GetInstance = container.GetInstance;
            IoC.GetAllInstances = service => container.GetAllInstances(service);
            IoC.BuildUp = container.BuildUp;

            UnhandledExceptionHandler.Initialize(
                container.GetInstance<global::BrabeZa.Utils.Services.Reporting.IReportingService>(),
                container.GetInstance<SentryStatsStorage>(),
                container.GetInstance<IApplicationCoreService>(),
                new UnhandledExceptionHandlerContext { HandleEngineExceptionsNicely = true });

            container.GetInstance<AutorunHandler>();

            // The saved language (else the system's, else English) merges its string dictionary
            // (Languages/<Name>.xaml), which LanguageHelper.ReadKey reads.
            container.GetInstance<ILanguageService>().ActivateSavedOrDefault();

            // The tray icon shows the taskbar manager's menu and runs its default command; the
            // menus provider fills both from the command manager.
            container.GetInstance<TaskbarMenusProvider>();
            var trayIcon = new TaskbarNotificationIcon { DataContext = container.GetInstance<ITaskbarManager>() };
            trayIcon.SetBinding(FrameworkElement.ContextMenuProperty, nameof(ITaskbarManager.ContextMenu));
            trayIcon.SetBinding(TaskbarIcon.LeftClickCommandProperty, nameof(ITaskbarManager.DefaultNotificationIconCommand));
            trayIcon.SetBinding(TaskbarIcon.ToolTipTextProperty, nameof(TaskbarManager.SystrayIconTooltip));
            trayIcon.ForceCreate();

            container.GetInstance<IWindowManager>().ShowWindow(container.GetInstance<ShellViewModel>());
        }
    }
}
