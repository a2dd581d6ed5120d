using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// Screens implementing this receive the new state from the machine on each transition.
    /// </summary>
    public interface IStateDriven<TStatus, TScreen>
    {
        IState<TStatus, TScreen> CurrentState { get; set; }
    }

    /// <summary>
    /// The client's screens: driven by the application status, with the transition's parameters.
    /// </summary>
    public interface IStateDriven : IStateDriven<ApplicationStatus, StatusParams>
    {
    }
}
