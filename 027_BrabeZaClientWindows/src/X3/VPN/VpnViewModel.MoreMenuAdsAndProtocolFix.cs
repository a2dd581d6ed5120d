using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Client.Windows.X3.VPN
{
    public partial class VpnViewModel
    {
        /// <summary>
        /// The more menu is usable once a state is known and while no connection is being made or
        /// torn down.
        /// </summary>
        public bool IsMoreMenuEnabled =>
            CurrentState != null && !CurrentState.Status.IsOneOf(ApplicationStatus.Connecting, ApplicationStatus.Disconnecting);

        /// <summary>
        /// An ad is shown only when there is one and the shortcuts hint is not using the space.
        /// </summary>
        private void ToggleAds()
        {
            if (Ads.HasMessage && !Shortcuts.Hint.IsActive)
            {
                this.ActivateItem(Ads);
            }
            else
            {
                this.DeactivateItem(Ads, close: true);
            }
        }

        /// <summary>
        /// PPTP and L2TP are no longer offered: a user still set to one of them is told so and moved
        /// to automatic protocol selection before the first connection.
        /// </summary>
        private void TryFixProtocol()
        {
            var preferences = _preferencesService.Preferences;
            if (preferences == null || !preferences.Protocol.IsOneOf(VpnProtocol.Pptp, VpnProtocol.L2Tp))
                return;

            _protocolCancellationDialog.Protocol = preferences.Protocol;
            _dialogService.ShowGenericDialog(_protocolCancellationDialog);

            preferences.Protocol = VpnProtocol.Automatic;
            _preferencesService.SetPreferences(preferences);
        }
    }
}
