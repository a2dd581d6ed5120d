/*
 * Screen with two actions that accept or decline launching on startup.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface ILaunchOnStartupViewModel : IScreen
    {
        void AllowLaunchOnStartup();
        void DontAllowLaunchOnStartup();
    }
}
