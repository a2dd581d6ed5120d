using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    /// <summary>
    /// The members of FreeTrialExpiredViewModel, as its callers use them.
    /// </summary>
    public interface IFreeTrialExpiredViewModel : IScreen, IStateDriven
    {
    }
}
