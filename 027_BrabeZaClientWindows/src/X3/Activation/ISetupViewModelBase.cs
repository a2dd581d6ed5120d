/*
 * Shared contract for setup screens: SetUpVpn runs asynchronously, with flags for an ongoing
 * installation and for showing a still-installing hint and its panel.
 */
using System.Threading.Tasks;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface ISetupViewModelBase : IScreen
    {
        void StillInstallingHintButton();

        Task SetUpVpn();

        bool IsPerformingInstallation { get; }
        bool IsStillInstallingHintVisible { get; }
        bool IsStillInstallingHintPanelVisible { get; }
    }
}
