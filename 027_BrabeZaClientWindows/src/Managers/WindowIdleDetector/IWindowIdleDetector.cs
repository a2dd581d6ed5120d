/*
 * Declares paired operations to register and deregister IActiveWindow instances for idle
 * detection.
 */
using BrabeZa.Client.Windows.Framework.Windows;

namespace BrabeZa.Client.Windows.Managers.WindowIdleDetector
{
    public interface IWindowIdleDetector
    {
        void RegisterWindow(IActiveWindow windowToRegister);
        void DeRegisterWindow(IActiveWindow windowToDeRegister);
    }
}
