/*
 * Conductor for the trial-expired state that shows one of two child screens. On activation it
 * reads the current subscription. If the subscription is both an in-app purchase and auto-billed,
 * it activates the payment-failed child; otherwise it activates the regular child. Setting
 * CurrentState passes the same state to both children, so either one can run transitions.
 */
using Caliburn.Micro;

using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public class FreeTrialExpiredViewModel : Conductor<IScreen>, IFreeTrialExpiredViewModel
    {
        private readonly ISubscriptionService _subscriptionService;
        private readonly IFreeTrialExpiredRegularViewModel _regular;
        private readonly IPaymentFailedViewModel _paymentFailed;

        private IState<ApplicationStatus, StatusParams> _currentState;

        public FreeTrialExpiredViewModel(ISubscriptionService subscriptionService,
                                         IFreeTrialExpiredRegularViewModel regular,
                                         IPaymentFailedViewModel paymentFailed)
        {
            _subscriptionService = subscriptionService;
            _regular = regular;
            _paymentFailed = paymentFailed;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            var subscription = _subscriptionService.Subscription;

            // With no subscription, neither child is activated and the conductor shows nothing.
            if (subscription == null)
            {
                return;
            }

            // Both flags must hold: for example, IsIap true with AutoBill false still picks the
            // regular screen.
            var shouldShowPaymentFailedDetail = subscription.IsIap && subscription.AutoBill;

            this.ActivateItem(shouldShowPaymentFailedDetail ? _paymentFailed : (IScreen)_regular);
        }

        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get => _currentState;

            set
            {
                // Both children receive the state whichever is active; the casts throw
                // InvalidCastException if a child does not implement
                // IStateDriven<ApplicationStatus, StatusParams>.
                var regular = _regular;
                ((IStateDriven<ApplicationStatus, StatusParams>)_paymentFailed).CurrentState = _currentState = value;
                ((IStateDriven<ApplicationStatus, StatusParams>)regular).CurrentState = _currentState;
            }
        }
    }
}
