using Caliburn.Micro;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation
{
    /// <summary>
    /// The members of RepairInstallationViewModel, as its callers use them.
    /// </summary>
    public interface IRepairInstallationViewModel : IScreen
    {
    }
}
