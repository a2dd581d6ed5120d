/*
 * A screen shown when a payment fails. It follows the subscription's purchase type, and its
 * "update payment details" action opens the web page that suits that type.
 */
using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
  public class PaymentFailedViewModel : Screen, IPaymentFailedViewModel
  {
    private readonly IUserWebBrowser _browser;
    private IapType _iapType;

    public PaymentFailedViewModel(IUserWebBrowser browser, ISubscriptionService subscriptionService)
    {
      _browser = browser;
      // Each subscription change updates IapType; a null subscription maps to IapType.None.
      subscriptionService.ObserveProperty(x => x.Subscription).Subscribe((x) => IapType = x?.IapType ?? IapType.None);
    }

    public IapType IapType
    {
      get => _iapType;
      set => this.SetProperty(ref _iapType, value);
    }

    public void UpdatePaymentDetails()
    {
      // None opens the renewal page, Android opens the Android payment help page, and any other
      // type opens the general in-app payment help page.
      switch (IapType)
      {
        case IapType.None:
          _browser.OpenUrl(x => x.RenewSubscription);
          break;
        case IapType.Android:
          _browser.OpenUrl(x => x.HelpAndroidIapPaymentFailed);
          break;
        default:
          _browser.OpenUrl(x => x.HelpInAppPaymentFailed);
          break;
      }
      
    }

    public void Cancel()
    {
      this.TryClose();
    }
  }
}
