using System;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Managers.ErrorReporting;
using BrabeZa.Client.Windows.Managers.PreferencesHandlers;
using BrabeZa.Client.Windows.X3;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// The client's start: builds the container with every registration, hands it to Caliburn's
    /// IoC, routes Execute.OnUIThread to the dispatcher, installs the crash handler, binds autorun
    /// to the preferences and shows the shell (whose constructor starts the state machine).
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

            container.GetInstance<IWindowManager>().ShowWindow(container.GetInstance<ShellViewModel>());
        }
    }
}
