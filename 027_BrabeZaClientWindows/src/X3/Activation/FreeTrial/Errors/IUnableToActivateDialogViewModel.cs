using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Windows.Managers.Urls;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial.Errors
{
    /// <summary>
    /// The members of UnableToActivateDialogViewModel that its callers use through the container.
    /// </summary>
    public interface IUnableToActivateDialogViewModel : IScreen
    {
    }
}
