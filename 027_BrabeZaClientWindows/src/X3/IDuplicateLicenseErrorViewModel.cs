/*
 * Actions for the duplicate license error view: cancel, learn more, or buy a new subscription.
 */
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Platform.Browsers;
using System.Windows;

namespace BrabeZa.Client.Windows.X3
{
    public interface IDuplicateLicenseErrorViewModel
    {
        void Cancel();
        void LearnMore();
        void NewSubscription();
    }
}
