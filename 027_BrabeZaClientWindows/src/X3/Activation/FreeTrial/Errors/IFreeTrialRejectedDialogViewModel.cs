using Caliburn.Micro;
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    /// <summary>
    /// The members of FreeTrialRejectedDialogViewModel, as its callers use them.
    /// </summary>
    public interface IFreeTrialRejectedDialogViewModel : IFreeTrialErrorDialogViewModelBase
    {
    }
}
