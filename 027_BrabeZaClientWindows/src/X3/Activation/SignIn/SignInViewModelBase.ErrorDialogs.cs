using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn
{
    public partial class SignInViewModelBase
    {
        /// <summary>
        /// After a failed sign-in on this screen: a network or server failure shows the network
        /// error dialog, any other reason (a wrong or expired code) the invalid-code dialog. Other
        /// statuses, and state changes while the screen is in the background, show nothing.
        /// </summary>
        protected void CheckForErrorAndShowDialogIfNeeded(ApplicationStatus status, ServiceStateChangeReason reason)
        {
            if (!IsActive || status != ApplicationStatus.ActivationError)
                return;

            switch (reason)
            {
                case ServiceStateChangeReason.NetworkError:
                case ServiceStateChangeReason.SignInNetworkError:
                case ServiceStateChangeReason.ServerError:
                case ServiceStateChangeReason.WebSignInServerError:
                    _dialogService.ShowGenericDialog(_networkErrorDialog);
                    break;
                default:
                    _dialogService.ShowGenericDialog(_invalidCodeDialog);
                    break;
            }
        }
    }
}
