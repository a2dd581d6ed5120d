/*
 * Promotion screen for the password manager. Each of its two actions passes the user's choice to
 * the promo manager first and then asks Caliburn to close the screen. The promo manager decides
 * what getting the product or dismissing the promotion means.
 */
using System;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.PasswordManager;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications.PasswordManager
{
    public interface IPasswordManagerViewModel : IScreen
    {
    }

    public class PasswordManagerViewModel : Screen, IPasswordManagerViewModel
    {
        private readonly IPwmPromoManager _pwmPromoManager;

        public PasswordManagerViewModel(IPwmPromoManager pwmPromoManager)
        {
            _pwmPromoManager = pwmPromoManager ?? throw new ArgumentNullException(nameof(pwmPromoManager));
        }

        public void GetPasswordManager()
        {
            _pwmPromoManager.GetPasswordManager();
            this.TryClose();
        }

        public void Close()
        {
            _pwmPromoManager.Close();
            this.TryClose();
        }
    }
}
