/*
 * A screen shown when the subscription has expired. It shows the expiration date in the user's
 * culture and opens the right renewal page. The displayed date follows every non-null subscription
 * update pushed by the subscription service.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors
{
  public class SubscriptionExpiredViewModel : Screen, ISubscriptionExpiredViewModel
  {
    private readonly IUserWebBrowser _browser;
    private readonly ISubscriptionService _subscriptionService;
    private readonly ILanguageService _languageService;
    private string _expiredOn;

    public SubscriptionExpiredViewModel(IUserWebBrowser browser, ISubscriptionService subscriptionService, ILanguageService languageService)
    {
      _browser = browser ?? throw new ArgumentNullException(nameof(browser));
      _subscriptionService = subscriptionService ?? throw new ArgumentNullException(nameof(subscriptionService));
      _languageService = languageService ?? throw new ArgumentNullException(nameof(languageService));
      // Null subscriptions are filtered out, so Update always gets a value and ExpiredOn keeps its
      // last date.
      subscriptionService.ObserveProperty(x => x.Subscription)
        .Where(x => x != null)
        .Subscribe(Update);
    }

    public string ExpiredOn
    {
      get => _expiredOn;
      set => this.SetProperty(ref _expiredOn, value);
    }

    public void Renew()
    {
      // Only Android in-app subscriptions go to the Android order page. A null subscription or any
      // other type opens the standard renewal page.
      if (_subscriptionService.Subscription?.IapType == IapType.Android)
        _browser.OpenUrl(x => x.OrderAndroidIap);
      else
        _browser.OpenUrl(x => x.RenewSubscription);
    }

    public void Cancel()
    {
      this.TryClose();
    }

    private void Update(SubscriptionData subscription)
    {
      // The expiration date is converted to local time first, then formatted as a long date
      // without the weekday, using the OS culture name and the current language's culture name.
      ExpiredOn = subscription.ExpirationDate.ToLocalTime().ToLongDateWithoutWeekdayWithGivenCultureFormat(_languageService.OperatingSystemCultureName,  _languageService.CurrentLanguage.CultureName);
    }
  }
}
