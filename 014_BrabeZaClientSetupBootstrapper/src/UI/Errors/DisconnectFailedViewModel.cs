/*
 * Dialog model for a failed disconnect that offers three choices. Each choice ends the dialog by
 * passing Retry, Reboot or Ignore to Deactivate, and DisconnectFailedResult.None is passed to the
 * base constructor.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class DisconnectFailedViewModel : DialogScreen<DisconnectFailedResult>, IDisconnectFailedViewModel
    {
        public DisconnectFailedViewModel() : base(DisconnectFailedResult.None)
        {
        }

        /// <summary>
        /// Set by whoever shows the dialog; nothing in this class reads it.
        /// </summary>
        public BundleAction Action { get; set; }
        public DelegateCommand TryAgain => new DelegateCommand(() => Deactivate(DisconnectFailedResult.Retry));
        public DelegateCommand Reboot => new DelegateCommand(() => Deactivate(DisconnectFailedResult.Reboot));
        public DelegateCommand Ignore => new DelegateCommand(() => Deactivate(DisconnectFailedResult.Ignore));
    }
}
