using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// The members of SetPasswordBumpSuccessViewModel, as its callers use them.
    /// </summary>
    public interface ISetPasswordBumpSuccessViewModel : IGenericDialogViewModelBase
    {
    }
}
