using System;
using System.Linq;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.Activation;

namespace BrabeZa.Client.Windows.X3.VPN.Setup
{
    /// <summary>
    /// The members of PostUpgradeSetupViewModel, as its callers use them.
    /// </summary>
    public interface IPostUpgradeSetupViewModel : IScreen
    {
    }
}
