using System;
using System.Linq;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The main screen's in-app message panel: the first of the messages the App Service sends
    /// (IInAppMessagesService); its button opens the message's link. The VPN screen shows the panel
    /// while HasMessage is true.
    /// </summary>
    public class AdsViewModel : Screen, IAdsViewModel
    {
        private readonly IUserWebBrowser _browser;
        private InAppMessage _ad;

        public AdsViewModel(IInAppMessagesService inAppMessages, IUserWebBrowser browser, ISyncContext syncContext)
        {
            _browser = browser;
            inAppMessages.Messages
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(messages => Ad = messages?.FirstOrDefault());
        }

        public bool HasMessage => Ad != null;

        public InAppMessage Ad
        {
            get => _ad;
            private set
            {
                _ad = value;
                NotifyOfPropertyChange(() => Ad);
                NotifyOfPropertyChange(() => HasMessage);
            }
        }

        public void OpenAd()
        {
            if (HasMessage && Uri.TryCreate(Ad.ButtonUrl, UriKind.Absolute, out var url))
            {
                _browser.OpenUrl(url);
            }
        }
    }
}
