using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    /// <summary>
    /// The members of FreeTrialExpiredDialogViewModel, as its callers use them.
    /// </summary>
    public interface IFreeTrialExpiredDialogViewModel : IFreeTrialErrorDialogViewModelBase
    {
    }
}
