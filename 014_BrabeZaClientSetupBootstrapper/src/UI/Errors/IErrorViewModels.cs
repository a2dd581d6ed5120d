/*
 * Declares the error dialog screens the shell shows, each typed by what its dialog returns. Most
 * return an ErrorAction, and the downgrade dialog returns a plain object. The disconnect-failure
 * dialog returns a DisconnectFailedResult and carries the BundleAction it reports on.
 */
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public interface IAlreadyRunningViewModel : IDialogScreen<ErrorAction> { }

    public interface IDowngradeViewModel : IDialogScreen<object> { }

    public interface IServiceFailureViewModel : IDialogScreen<ErrorAction> { }

    public interface IRebootRequiredViewModel : IDialogScreen<ErrorAction> { }

    public interface IOsBuildNotSupportedViewModel : IDialogScreen<ErrorAction> { }

    public interface INetworkErrorViewModel : IDialogScreen<ErrorAction> { }

    public interface IDisconnectFailedViewModel : IDialogScreen<DisconnectFailedResult>
    {
        BundleAction Action { get; set; }
    }

    public interface IErrorViewModel : IDialogScreen<ErrorAction>
    {
        string Message { get; set; }
        int? Code { get; set; }
    }
}
