/*
 * Provides the repair-installation screen as a view model with its own interface.
 */
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// It adds no members; all repair behaviour comes from SetupViewModelBase, and the constructor
    /// passes all nine dependencies through in the same order.
    /// </summary>
    public class RepairInstallationViewModel : SetupViewModelBase, IRepairInstallationViewModel
    {
        public RepairInstallationViewModel(IWinTunInstaller winTunInstaller, ITAPInstaller tapInstaller, IDcoInstaller dcoInstaller, ISplitTunnelInstaller splitTunnelInstaller, IApplicationCoreService applicationCoreService, IShell shell, IInstallerService installerService, ISettingsService settingsService, IBuildConfigurationHelper buildConfigurationHelper)
            : base(winTunInstaller, tapInstaller, dcoInstaller, splitTunnelInstaller, applicationCoreService, shell, installerService, settingsService, buildConfigurationHelper)
        {
        }
    }
}
