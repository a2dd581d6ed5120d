/*
 * Contract for a dialog screen that returns an ErrorAction and exposes commands to download
 * another version or close.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public interface IOsNotSupportedViewModel : IDialogScreen<ErrorAction>, IScreen
    {
        DelegateCommand DownloadOtherVersion { get; }

        DelegateCommand Close { get; }
    }
}
