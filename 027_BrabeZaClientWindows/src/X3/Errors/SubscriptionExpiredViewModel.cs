/*
 * Conducts the expired-subscription screens, picking one child on each activation from the current
 * subscription's plan and billing flags, and forwards the state-machine state to two of the
 * children.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public class SubscriptionExpiredViewModel : Conductor<IScreen>, ISubscriptionExpiredViewModel
    {
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISubscriptionExpiredRegularViewModel _regular;
        private readonly IPaymentFailedViewModel _paymentFailed;
        private readonly ILicenseExpiredErrorViewModel _licenseExpiredError;
        private IState<ApplicationStatus, StatusParams> _currentState;

        public SubscriptionExpiredViewModel(ISubscriptionService subscriptionService, ISubscriptionExpiredRegularViewModel regular, IPaymentFailedViewModel paymentFailed,
            ILicenseExpiredErrorViewModel licenseExpiredError)
        {
            _subscriptionService = subscriptionService;
            _regular = regular;
            _paymentFailed = paymentFailed;
            _licenseExpiredError = licenseExpiredError;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            var subscription = _subscriptionService.Subscription;
            
            // Without a subscription no child is activated, and any previously active child is
            // left in place.
            if (subscription == null)
            {
                return;
            }

            var isActiveLicense = subscription.PlanType == Engine.Dto.SubscriptionPlanType.Full;
            var isPaymentFailed = subscription.IsIap && subscription.AutoBill;

            // A Full plan shows the license-expired error; otherwise an in-app, auto-billed
            // subscription shows payment failed, and everything else the regular screen. Example:
            // IsIap true, AutoBill false and a non-Full plan give the regular screen.
            IScreen viewModel = !isActiveLicense
                ? !isPaymentFailed ? _regular as IScreen : _paymentFailed
                : _licenseExpiredError;

            this.ActivateItem(viewModel);
        }

        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get => _currentState;
            // The chained assignment hands the same state to the regular and payment-failed
            // children and stores it; the license-expired child is not given it.
            set => _regular.CurrentState = _paymentFailed.CurrentState = _currentState = value;
        }
    }
}
