/*
 * Engine-unreachable screen offering three recovery actions that delegate straight to services.
 * Rebooting the machine and repairing the app go through the platform services, and support opens
 * help through the window manager.
 */
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Utils.Services.Platform;

namespace BrabeZa.Client.Windows.X3
{
    public class EngineUnreachableViewModel : StateWithDefaultTransitionViewModel
    {
        private readonly IPlatformServices _platformServices;
        private readonly IAppWindowManager _appWindowManager;

        public EngineUnreachableViewModel(IPlatformServices platformServices, IAppWindowManager appWindowManager)
        {
            _platformServices = platformServices;
            _appWindowManager = appWindowManager;
        }

        public void Reboot()
        {
            _platformServices.RebootMachine();
        }

        public void Repair()
        {
            _platformServices.RepairApp();
        }

        public void ContactSupport()
        {
            // Unlike the diagnostics window's support action, this does not close its own screen
            // before showing help.
            _appWindowManager.ShowHelp();
        }
    }
}
