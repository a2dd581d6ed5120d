/*
 * Actions for the connection error view: retry, cancel, switch protocol or location, or contact
 * support. It also has three read-only settings flags.
 */
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public interface IConnectionErrorViewModel
    {
        bool IsNetworkLockEnabled { get; }
        bool IsAutoProtocolSelected { get; }
        bool IsSoldavelEnabled { get; }

        void TryAgain();
        void Cancel();
        void TryAutomaticProtocol();
        void SelectAnotherLocation();
        void ContactSupport();
    }
}
