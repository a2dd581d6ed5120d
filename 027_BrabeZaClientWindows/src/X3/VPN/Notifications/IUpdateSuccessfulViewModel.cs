using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// The members of UpdateSuccessfulViewModel, as its callers use them.
    /// </summary>
    public interface IUpdateSuccessfulViewModel : IScreen
    {
        void SeeWhatsNew();
        void Close();
    }
}
