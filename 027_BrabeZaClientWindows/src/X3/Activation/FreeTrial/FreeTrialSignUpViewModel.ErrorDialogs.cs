using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.X3.Activation.FreeTrial
{
    public partial class FreeTrialSignUpViewModel
    {
        /// <summary>
        /// Picks the error dialog for a failed sign-up from the reason the service gave: an email it
        /// refused, an account that already has a subscription, a trial already used (or an
        /// expired trial), a rejected trial; anything else is "unable to activate".
        /// </summary>
        private void ShowError(ApplicationStatus status, ServiceStateChangeReason reason)
        {
            switch (reason)
            {
                case ServiceStateChangeReason.FreeTrialIncorrectEmail:
                    ShowFreeTrialErrorDialog(_invalidEmailDialog, reason);
                    break;
                case ServiceStateChangeReason.FreeTrialAlreadySubscribed:
                    ShowHasSubscription(reason, out _);
                    break;
                case ServiceStateChangeReason.FreeTrialEmailSeen:
                case ServiceStateChangeReason.FreeTrialDeviceSeen:
                    ShowFreeTrialExpired(reason);
                    break;
                case ServiceStateChangeReason.FreeTrialRejected:
                    ShowFreeTrialRejected(reason);
                    break;
                default:
                    if (status == ApplicationStatus.FreeTrialExpired)
                        ShowFreeTrialExpired(reason);
                    else
                        ShowFreeTrialErrorDialog(_unableToActivateDialog, reason);
                    break;
            }
        }
    }
}
