using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using System;
using System.Web;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    /// <summary>
    /// The members of FreeTrialExpiringViewModel that its callers use through the container.
    /// </summary>
    public interface IFreeTrialExpiringViewModel : IScreen
    {
        void UpgradeFreeTrial();
    }
}
