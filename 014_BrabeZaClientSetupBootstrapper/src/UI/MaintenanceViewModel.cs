/*
 * Dialog asking whether to repair or uninstall. Each command closes it with that choice, and
 * base(null) makes any other close yield null.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public class MaintenanceViewModel : DialogScreen<MaintenanceAction?>, IMaintenanceViewModel
    {
        private readonly ISystemService _systemService;

        public MaintenanceViewModel(ISystemService systemService) : base(null)
        {
            _systemService = systemService;
        }

        /// <summary>
        /// Queried from the system service on every read, not cached.
        /// </summary>
        public bool IsElevated => _systemService.IsProcessElevated();

        /// <summary>
        /// A new command is built on each read.
        /// </summary>
        public DelegateCommand Repair => new DelegateCommand(() => Deactivate(MaintenanceAction.Repair));

        public DelegateCommand Uninstall => new DelegateCommand(() => Deactivate(MaintenanceAction.Uninstall));
    }
}
