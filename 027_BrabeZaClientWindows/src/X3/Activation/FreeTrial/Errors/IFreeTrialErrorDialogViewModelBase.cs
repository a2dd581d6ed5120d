/*
 * Extends the generic dialog contract with a ServiceStateChangeReason, a flag saying whether the
 * dialog has one, and a text form of it.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    public interface IFreeTrialErrorDialogViewModelBase : IGenericDialogViewModelBase
    {
        bool HasReason { get; }
        ServiceStateChangeReason Reason { get; set; }
        string ReasonText { get; }
    }
}
