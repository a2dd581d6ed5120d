using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Windows.Managers.Urls;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    /// <summary>
    /// The members of UnableToActivateDialogViewModel, as its callers use them.
    /// </summary>
    public interface IUnableToActivateDialogViewModel : IFreeTrialErrorDialogViewModelBase
    {
    }
}
