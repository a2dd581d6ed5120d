/*
 * Dialog model for an unsupported OS build that offers to open Windows Update through the system
 * service or to close. Both commands end the dialog with ErrorAction.None, so the caller cannot
 * tell them apart by the result. The logger is optional.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.Services.Logging;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class OsBuildNotSupportedViewModel : DialogScreen<ErrorAction>, IOsBuildNotSupportedViewModel
    {
        private readonly ISystemService _systemService;
        private readonly ILog _log;

        public OsBuildNotSupportedViewModel(ISystemService systemService, ILog log = null) : base(ErrorAction.None)
        {
            _systemService = systemService;
            _log = log;
        }

        /// <summary>
        /// If opening Windows Update fails, the error is logged as a warning when a logger was
        /// given and is then swallowed, so the dialog still closes.
        /// </summary>
        public DelegateCommand OpenWindowsUpdate => new DelegateCommand(() =>
        {
            try
            {
                _systemService.OpenWindowsUpdate();
            }
            catch (System.Exception e)
            {
                _log?.Warn($"Error opening Windows Update. {e}");
            }

            Deactivate(ErrorAction.None);
        });

        public DelegateCommand Close => new DelegateCommand(() => Deactivate(ErrorAction.None));
    }
}
