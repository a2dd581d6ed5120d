/*
 * Sets up dependency injection for the setup bootstrapper. Create returns an empty service
 * collection, Initialize fills it, and Build turns it into a provider that only knows the
 * registrations made before it is called. Initialize registers the supplied bootstrapper instance
 * along with the detect, plan and apply, reporting, logging and system services. Its withUi flag
 * picks between the full set of view models behind a real user interface and silent IUserInterface
 * and IShell implementations. Every registration except ITimer is a singleton, so each provider
 * shares one instance of each.
 */
using BrabeZa.Client.Setup.Bootstrapper.Helpers;
using BrabeZa.Client.Setup.Bootstrapper.Model;
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Model.MsiMessages;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Bootstrapper.UI;
using BrabeZa.Client.Setup.Bootstrapper.UI.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Helpers;
using BrabeZa.Common.Shared.IO;
using IDiskIOService = BrabeZa.Client.Setup.Bootstrapper.Services.IDiskIOService;
using DiskIOService = BrabeZa.Client.Setup.Bootstrapper.Services.DiskIOService;
using BrabeZa.Common.Shared.Sentry;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Localization;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils.Services.Reporting;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace BrabeZa.Client.Setup.Bootstrapper
{
    public static class Container
    {
        public static IServiceCollection Create()
        {
            // The collection starts empty, so nothing can be resolved until Initialize has added
            // registrations.
            return new ServiceCollection();
        }

        public static IServiceCollection Initialize(this IServiceCollection services, IWixBootstrapper bootstrapper, bool withUi)
        {
            // The bootstrapper is registered as the given object under IWixBootstrapper, the
            // argument's compile-time type. Every consumer receives that same object rather than
            // one the container builds.
            services.AddSingleton(bootstrapper);

            services.AddSingleton<IBundleStateService, BundleStateService>();
            services.AddSingleton<IDetector, Detector>();
            services.AddSingleton<IPlanner, Planner>();
            services.AddSingleton<IApplier, Applier>();

            // Because ITimer is transient, each resolution creates a new Timer, so no two
            // consumers share timer state. The Helpers prefix selects the timer type from that
            // namespace.
            services.AddTransient<ITimer, Helpers.Timer>();

            services.AddSingleton<IProgress, Progress>();
            services.AddSingleton<IBundleControl, BundleControl>();

            services.AddSingleton<IErrorHandler, ErrorHandler>();

            services.AddSingleton<IAppInfoService, AppInfoService>();
            services.AddSingleton<IRegistryService, RegistryService>();
            services.AddSingleton<ILocalizationService, LocalizationService>();
            services.AddSingleton<ISentryClientFactory, SentryClientFactory>();
            services.AddSingleton<ISentryThrottler, NoOpSentryThrottler>();
            services.AddSingleton<ISentrySettingsService, BootstrapperSentrySettingsService>();
            services.AddSingleton<IReportingService, SentryReportingService>();
            services.AddSingleton<IBootstrapperReportingService, BootstrapperReportingService>();
            services.AddSingleton<IAppUrls, AppUrls>();

            services.AddSingleton<ILog, BootstrapperLog>();
            services.AddSingleton<IDialogService, DialogService>();
            services.AddSingleton<IUserWebBrowser, UserWebBrowser>();
            services.AddSingleton<ILanguageService, LanguageService>();
            services.AddSingleton<ISystemService, SystemService>();
            services.AddSingleton<INetCoreInstallerService, NetCoreInstallerService>();
            services.AddSingleton<INetCorePackage, NetCorePackage>();
            services.AddSingleton<IMsiMessageService, MsiMessageService>();
            services.AddSingleton<IMsiMessageHandler, MsiMessageHandler>();
            services.AddSingleton<IDiskIOService, DiskIOService>();
            services.AddSingleton<IBootstrapperEventLogger, BootstrapperEventLogger>();
            services.AddSingleton<IProcessService, ProcessService>();
            services.AddSingleton<IEnvironmentService, EnvironmentService>();

            if (withUi)
            {
                services.AddSingleton<IUserInterface, UserInterface>();
                services.AddSingleton<IShellScreens, ShellScreens>();
                // The concrete view model is registered once, and the next two lines forward both
                // interfaces to it through a factory. IShellViewModel and IShell therefore resolve
                // to the same instance. Separate AddSingleton calls with their own interface and
                // implementation pair would create two instances.
                services.AddSingleton<ShellViewModel>();
                services.AddSingleton<IShellViewModel>(c => c.GetRequiredService<ShellViewModel>());
                services.AddSingleton<IShell>(c => c.GetRequiredService<ShellViewModel>());
                services.AddSingleton<IMaintenanceViewModel, MaintenanceViewModel>();
                services.AddSingleton<IProgressViewModel, ProgressViewModel>();
                services.AddSingleton<IUserCancelViewModel, UserCancelViewModel>();
                services.AddSingleton<IAlreadyRunningViewModel, AlreadyRunningViewModel>();
                services.AddSingleton<IDowngradeViewModel, DowngradeViewModel>();
                services.AddSingleton<IErrorViewModel, ErrorViewModel>();
                services.AddSingleton<IServiceFailureViewModel, ServiceFailureViewModel>();
                services.AddSingleton<IRebootRequiredViewModel, RebootRequiredViewModel>();
                services.AddSingleton<IOsBuildNotSupportedViewModel, OsBuildNotSupportedViewModel>();
                services.AddSingleton<IDisconnectFailedViewModel, DisconnectFailedViewModel>();
                services.AddSingleton<INetworkErrorViewModel, NetworkErrorViewModel>();
            }
            else
            {
                // Silent mode registers only these two services and none of the view models. Any
                // service that needs a view model would therefore fail the build-time validation
                // when withUi is false.
                services.AddSingleton<IUserInterface, SilentUserInterface>();
                services.AddSingleton<IShell, SilentShell>();
            }

            return services;
        }

        public static IServiceProvider Build(this IServiceCollection services)
        {
            // With ValidateOnBuild set, constructor dependencies are checked when the provider is
            // built, so a missing registration throws here rather than when the service is first
            // resolved.
            return services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });
        }
    }
}
