/*
 * Error screen for a failed subscription payment that tracks the current subscription's in-app
 * purchase type and opens a matching help or renewal page; SignOut follows the default state
 * transition.
 */
using System;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Utils;


namespace BrabeZa.Client.Windows.X3.Errors
{

    public class PaymentFailedViewModel : StateWithDefaultTransitionViewModel, IPaymentFailedViewModel
    {
        private readonly IUserWebBrowser _browser;
        private IapType _iapType;

        public PaymentFailedViewModel(IUserWebBrowser browser, ISubscriptionService subscriptionService)
        {
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));

            // Stays in sync with the subscription service; a null subscription sets IapType to the
            // enum's default value.
            subscriptionService.ObserveProperty(x => x.Subscription)
                               .Subscribe(x => IapType = x?.IapType ?? default(IapType));

        }

        public IapType IapType
        {
            get => _iapType;
            set => this.SetProperty(ref _iapType, value);
        }

        public void UpdatePaymentDetails()
        {
            // Android goes to Android payment help, None to the renewal page, and every other type
            // to the generic in-app payment help.
            if (IapType == IapType.Android)
            {
                _browser.OpenUrl(x => x.HelpAndroidIapPaymentFailed);
            }
            else if (IapType == IapType.None)
            {
                _browser.OpenUrl(x => x.RenewSubscription);
            }
            else
            {
                _browser.OpenUrl(x => x.HelpInAppPaymentFailed);
            }
        }

        public void SignOut()
        {
            ExecuteDefaultTransition();
        }
    }
}
