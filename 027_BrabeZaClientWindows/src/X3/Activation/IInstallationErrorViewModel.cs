/*
 * Actions for the installation error view: contact support, reboot or troubleshoot. Unlike most
 * views here, it does not extend IScreen.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface IInstallationErrorViewModel
    {
        void ContactSupport();
        void Reboot();
        void Troubleshoot();
    }
}
