using System.Collections.Generic;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public partial class NotificationsViewModel
    {
        /// <summary>
        /// The new-version banner, while an update is available; an update that installs itself
        /// counts only while the AutoUpdate feature is on.
        /// </summary>
        private IScreen GetNewVersionNotification(ApplicationStatus status, bool updateAvailable, bool autoUpdateAvailable, IEnumerable<Feature> featureChange)
        {
            return updateAvailable || (autoUpdateAvailable && _featureProvider.HasFeature(Features.AutoUpdate))
                ? _newVersion
                : null;
        }

        /// <summary>
        /// The browser-extension banner, while connected and until the user closes it.
        /// </summary>
        private IScreen GetBrowserExtensionNotification(ApplicationStatus status)
        {
            return status == ApplicationStatus.Connected && !_settingsService.IsBrowserExtensionNotificationClosed
                ? _browserExtension
                : null;
        }
    }
}
