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
    /// The members of FreeTrialExpiringViewModel, as its callers use them.
    /// </summary>
    public interface IFreeTrialExpiringViewModel : IExpiringViewModel
    {
        void UpgradeFreeTrial();
    }
}
