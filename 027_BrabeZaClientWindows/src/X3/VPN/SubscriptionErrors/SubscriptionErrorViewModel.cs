/*
 * Conductor that shows either the payment-failed screen or the expired screen as its active child.
 * Activating one child makes it the single active item.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
  public class SubscriptionErrorViewModel : Conductor<IScreen>, ISubscriptionErrorViewModel
  {
    private readonly IPaymentFailedViewModel _paymentFailed;
    private readonly ISubscriptionExpiredViewModel _subscriptionExpired;

    public SubscriptionErrorViewModel(IPaymentFailedViewModel paymentFailed, ISubscriptionExpiredViewModel subscriptionExpired)
    {
      _paymentFailed = paymentFailed;
      _subscriptionExpired = subscriptionExpired;
    }

    public void ShowPaymentFailed()
    {
      this.ActivateItem(_paymentFailed);
    }

    public void ShowExpired()
    {
      this.ActivateItem(_subscriptionExpired);
    }

    public void Close()
    {
      // Both children are asked to close, because either one may be the active screen.
      _paymentFailed.Cancel();
      _subscriptionExpired.Cancel();
    }
  }
}
