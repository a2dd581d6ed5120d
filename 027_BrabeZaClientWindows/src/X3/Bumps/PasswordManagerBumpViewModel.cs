/*
 * Shows or hides a password manager prompt by following the active state that IPwmBumpManager
 * publishes, but only while the PwmIntegrationEnabled feature is on. The buttons delegate to that
 * manager: Close asks it to close, and Download awaits GetPasswordManager.
 */
using System;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.PasswordManager;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public class PasswordManagerBumpViewModel : Screen, IPasswordManagerBumpViewModel
    {
        private readonly IPwmBumpManager _pwmBumpManager;

        public PasswordManagerBumpViewModel(IPwmBumpManager pwmBumpManager, IFeatureProvider featureProvider)
        {
            _pwmBumpManager = pwmBumpManager ?? throw new ArgumentNullException(nameof(pwmBumpManager));
            // Each value from IsActive either activates this screen or deactivates and closes it.
            _pwmBumpManager.IsActive.Subscribe(active =>
            {
                // The feature flag is read on every value, so a change to it takes effect at the
                // next state update.
                if (featureProvider.HasFeature(Features.PwmIntegrationEnabled))
                {
                    if (active)
                    {
                        ScreenExtensions.TryActivateAsync(this);
                    }
                    else
                    {
                        ScreenExtensions.TryDeactivateAsync(this, true);
                    }
                }
            });
        }

        public void Close()
        {
            _pwmBumpManager.Close();
        }

        public async void Download()
        {
            await _pwmBumpManager.GetPasswordManager();
        }
    }
}
