/*
 * Contract for the free-trial start screen, with settable fields for an unsecured-network start
 * and its network name, plus Signin and GetFreeTrial.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial
{
    public interface IFreeTrialStartupViewModel : IScreen
    {
        string FreeTrialPeriod { get; }

        bool IsUnsecuredNetworkStartup { get; set; }

        string UnsecuredNetworkName { get; set; }

        bool IsTransitionToFreeTrialSignupScreen { get; set; }
        void Signin();
        void GetFreeTrial();
    }
}
