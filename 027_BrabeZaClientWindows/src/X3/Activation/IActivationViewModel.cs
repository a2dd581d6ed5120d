/*
 * Conductor for the activation screens, reporting whether free-trial sign-up is the active screen.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public interface IActivationViewModel : IConductor, IStateDriven
    {
        bool IsActiveScreenFreeTrialSignup { get; }
    }
}
