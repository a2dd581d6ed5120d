/*
 * Builds the object graph behind the installer commands and returns it as an IInstallerActions
 * that writes its reports to output. The OS check picks the WMI, service-controller and
 * install-utils implementations; every other object is the same on any system. Several objects are
 * built once and shared: one driver installer serves the WinTun and TAP installers and the
 * failure-flag commands, and WMI, the process service, the installer settings and the build
 * configuration helper each go to more than one consumer.
 */
using System;
using System.IO;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.ServiceProcess;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Installer.Interfaces;
using BrabeZa.Client.Installer.Migration;
using BrabeZa.Client.Installer.Services;
using BrabeZa.InstallerHosts;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Platform;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils.Services.Wmi;

namespace BrabeZa.Client.Installer.ActionsFactoryLib
{
    /// <summary>
    /// Composes the installer library's objects for the program. On a machine that isn't Windows,
    /// WMI and the Service Control Manager are the stand-ins of stubs/InstallerHosts.
    /// </summary>
    public static class InstallerActionsFactory
    {
        public static IInstallerActions Create(TextWriter output)
        {
            var isWindows = OperatingSystem.IsWindows();
            // This fixes the install folder, and with it every driver, tool and engine path:
            // BRABEZA_INSTALL_DIR when it is set, otherwise the folder above the program.
            var env = new CliInstallerEnvironment();
            var diskIOService = new DiskIOService();
            var processService = new ProcessService();
            IWmiService wmi = isWindows ? new WmiService() : new HostWmiService();
            IServiceControllerFactory serviceControllerFactory = isWindows ? new ServiceControllerFactory() : new HostServiceControllerFactory();
            IInstallUtilsService installUtilsService = isWindows ? new InstallUtilsService() : new HostInstallUtilsService();
            var buildConfigurationHelper = new BuildConfigurationHelper();
            var installerSettings = new InstallerSettings(false);
            var platformServices = new PlatformServices(new RegistryService(), new EnvironmentService(), diskIOService, processService);

            var driverInstaller = new DriverInstaller(env, wmi, diskIOService, processService);
            // Migration data is kept as JSON in migration.json in the DiskArea.Local area, through
            // the shared disk service.
            var migrationStorage = new MigrationStorage(
                new JsonFileStorage<MigrationData>(diskIOService, new DiskLocation(DiskArea.Local, "migration.json")));
            var engineInstaller = new EngineInstaller(
                env,
                installUtilsService,
                diskIOService,
                processService,
                new ConfigurationService(),
                new NssmService(env, processService),
                migrationStorage);

            // The same driverInstaller goes to InstallerActions and to the WinTun and TAP
            // installers, so the failure-flag commands and those installers work through one
            // object.
            return new InstallerActions(
                env,
                driverInstaller,
                new WinTunInstaller(env, driverInstaller),
                new TAPInstaller(env, driverInstaller, installerSettings, buildConfigurationHelper, platformServices),
                new SplitTunnelInstaller(env, wmi, serviceControllerFactory, processService, installerSettings, buildConfigurationHelper),
                engineInstaller,
                output);
        }
    }
}
