/*
 * View model for the upgrade screen, built on SetupViewModelBase. Upgrade runs the base VPN setup
 * once, without migration, and pushes any failure onto the UI thread. ShowMessage asks the user,
 * through a localized OK/Cancel dialog, whether to go ahead with migration. Upgrade returns early
 * while an installation is already running.
 */
using System;
using System.Threading.Tasks;

using Caliburn.Micro;

using Common.Logging;

using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;

using System.Windows;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class UpgradingInstallationViewModel : SetupViewModelBase, IUpgradingInstallationViewModel
    {
        private readonly IShell _shell;
        private readonly IDialogService _dialogService;
        private readonly IInstallerService _installerService;
        private readonly IApplicationCoreService _applicationCoreService;
        private static readonly ILog Log = LogManager.GetLogger<UpgradingInstallationViewModel>();

        public UpgradingInstallationViewModel(
            IWinTunInstaller winTunInstaller,
            ITAPInstaller tapInstaller,
            IDcoInstaller dcoInstaller,
            ISplitTunnelInstaller splitTunnelInstaller,
            IApplicationCoreService applicationCoreService,
            IShell shell,
            IDialogService dialogService,
            IInstallerService installerService,
            ISettingsService settingsService,
            BrabeZa.Common.Shared.BuildConfig.IBuildConfigurationHelper buildConfigurationHelper)
            : base(winTunInstaller, tapInstaller, dcoInstaller, splitTunnelInstaller, applicationCoreService, shell,
                installerService, settingsService, buildConfigurationHelper)
        {
            _shell = shell;
            _dialogService = dialogService;
            _installerService = installerService;
            _applicationCoreService = applicationCoreService;
        }

        public async Task Upgrade()
        {
            // Ignores the call while an installation is in progress, so a second call does not
            // start another run.
            if (IsPerformingInstallation)
            {
                return;
            }

            try
            {
                Log.Info($"Upgrade without migration");
                // SetUpVpn is the setup routine inherited from the base class; this class does not
                // override it.
                await SetUpVpn();
            }
            catch (Exception e)
            {
                // The failure is wrapped and rethrown inside a UI-thread callback, so it is raised
                // on the UI dispatcher instead of only faulting the returned task. The original
                // exception is kept as the InnerException.
                Execute.BeginOnUIThread(() =>
                {
                    throw new Exception("Upgrade has an exception", e);
                });
            }
        }

        public bool ShowMessage()
        {
            // The message template's {0} placeholder becomes a line break, and the dialog window
            // height is fixed at 166.
            var dialogParams = new GenericDialogParams
            {
                MessageText = string.Format(LanguageHelper.ReadKey("setup.migration.description.text"),
                    Environment.NewLine),
                CaptionText = LanguageHelper.ReadKey("setup.migration.caption"),
                OkText = LanguageHelper.ReadKey("setup.migration.ok_btton_label"),
                IsOkDefault = true,
                CancelText = LanguageHelper.ReadKey("setup.migration.cancel_btton_label"),
                IsCancelVisible = true,
                WindowHeight = 166,
                WindowTitleText = "BrabeZa"
            };
            // Item1 of the returned tuple is the button that was clicked; any result other than
            // OK, including Cancel, gives false.
            return _dialogService.ShowGenericDialog(dialogParams).Item1 == MessageBoxResult.OK;
        }
    }
}
