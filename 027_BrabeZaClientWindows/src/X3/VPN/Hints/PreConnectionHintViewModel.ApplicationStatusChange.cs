using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public partial class PreConnectionHintViewModel
    {
        /// <summary>
        /// The hint shows while disconnected until it has been shown once, and goes away as soon as
        /// the status leaves NotConnected (a connection is being made).
        /// </summary>
        private void OnApplicationStatusChange(ApplicationStatus status)
        {
            if (status == ApplicationStatus.NotConnected)
            {
                if (!_settingsService.HasPreConnectionHintBeenShown)
                    Show();
            }
            else if (IsEnabled)
            {
                Hide();
            }
        }
    }
}
