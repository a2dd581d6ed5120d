/*
 * Turns Braze content cards into Windows toasts and reports what the user does with them. Each
 * time the service's NativeNotifications changes, a handler on the default scheduler picks the
 * card with the lowest Priority, wraps it in a BrazeNotificationMessage, calls
 * ClosePreviousNotification and then Execute. OnExecute shows the toast and reports a normal
 * impression. A click, a user dismissal or a show failure leads to OpenUrl, OnDismissed or
 * OnFailed, which report impressions and delete the logo file.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using Common.Logging;
using BrabeZa.Common.Shared;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Proteus.Adapter.Services.Braze;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.NotificationSetting;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;
using Windows.UI.Notifications;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Braze
{
    public class BrazeNotificationExecuter : NotificationExecuterBase, IBrazeNotificationExecuter
    {
        private static readonly ILog Log = LogManager.GetLogger<BrazeNotificationExecuter>();
        private readonly IUserWebBrowser _browser;
        private readonly INotificationProvider _notificationProvider;
        private readonly IFeatureProvider _featureProvider;
        private readonly IBrazeNotificationService _brazeNotificationService;

        public BrazeNotificationExecuter(
            ISyncContext syncContext,
            IUserWebBrowser browser,
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            INotificationProvider notificationProvider,
            IFeatureProvider featureProvider,
            IBrazeNotificationService brazeNotificationService)
            : base(notificationProvider)
        {
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
            _notificationProvider = notificationProvider ?? throw new ArgumentNullException(nameof(notificationProvider));
            _featureProvider = featureProvider ?? throw new ArgumentNullException(nameof(featureProvider));
            _brazeNotificationService = brazeNotificationService ?? throw new ArgumentNullException(nameof(brazeNotificationService));

            _brazeNotificationService.ObserveProperty(x => x.NativeNotifications)
                .ObserveOn(syncContext.DefaultScheduler)
                .Subscribe(nativeNotifications =>
                {
                    // Sorting is ascending, so the smallest Priority wins: with cards at 3, 1 and
                    // 2, the card at 1 is shown. OrderBy is stable, so ties keep the service's
                    // order. An empty list yields a default tuple, which leaves cardToShow null,
                    // and nothing is shown.
                    var (cardToShow, _) = nativeNotifications
                        .Select(x => (Card: x, x.Priority))
                        .OrderBy(card => card.Priority)
                        .FirstOrDefault();

                    if (cardToShow is not null)
                    {
                        // TryGetValue leaves image null when the card has no "hero" extra.
                        cardToShow.Extras.TryGetValue("hero", out var image);

                        // The logo falls back to the default logo when the card has no ImageUri,
                        // and the hero image is kept only if it matches a HeroImages name, else
                        // null. The button handler captures this card, so a click opens this
                        // card's URL.
                        Message = new BrazeNotificationMessage(
                            languageService,
                            sideStorage,
                            cardToShow.Id,
                            cardToShow.Title,
                            cardToShow.Description,
                            !string.IsNullOrEmpty(cardToShow.ImageUri) ? cardToShow.ImageUri : NotificationImageConstants.DefaultBrabeZaLogo,
                            NotificationImageConstants.HeroImages.FirstOrDefault(heroImage => heroImage == image),
                            new UIMessageAction
                            {
                                Arg = $"{nameof(BrazeNotificationMessage)}#openBrazeNotification",
                                Text = cardToShow.LinkText,
                                Action = () => OpenUrl(cardToShow.Id, cardToShow.Url),
                            });

                        Log.Info($"Showing native notification with priority {cardToShow.Priority}");
                        ClosePreviousNotification();
                        Execute();
                    }
                });
        }

        public override bool CanExecute()
        {
            return _featureProvider.HasFeature(Features.D26);
        }

        public override string OnExecute()
        {
            // The id is read before the toast is shown, so the dismiss callback keeps this
            // message's id. It is null when Message is not a BrazeNotificationMessage, and then no
            // impressions are sent.
            var contentCardId = (Message as BrazeNotificationMessage)?.ContentCardId;

            var toastNotificationId = _notificationProvider.Show(
                Message,
                e => OnDismissed(e, contentCardId),
                OnFailed,
                CancellationToken.None);

            if (!string.IsNullOrEmpty(contentCardId))
            {
                Log.Info("User has been shown a notification, sending normal impression to Braze");
                _brazeNotificationService.TrackImpression(contentCardId, TrackBrazeImpressionRequest.Types.BrazeAnalyticsType.Normal);
            }

            return toastNotificationId;
        }

        internal void OpenUrl(string contentCardId, string url)
        {
            // Both the URL and the card id must be non-empty; otherwise the click opens nothing
            // and reports nothing. The browser lambda ignores the URL set and uses the card's URL
            // as is.
            if (!string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(contentCardId))
            {
                Log.Info("User clicked on the notification button, sending click impression to Braze");
                _browser.OpenUrl(_ => new Uri(url));
                _brazeNotificationService.TrackImpression(contentCardId, TrackBrazeImpressionRequest.Types.BrazeAnalyticsType.Click);
                RemoveLogo();
            }
        }

        private void OnDismissed(ToastDismissedEventArgs eventArgs, string contentCardId)
        {
            // Only a UserCanceled dismissal counts. Dismissals by the application or by timeout
            // send no impression and leave the logo file in place.
            if (string.IsNullOrEmpty(contentCardId) || eventArgs.Reason != ToastDismissalReason.UserCanceled)
            {
                return;
            }

            Log.Info("User dismissed the notification, sending Dismiss impression to Braze");
            _brazeNotificationService.TrackImpression(contentCardId, TrackBrazeImpressionRequest.Types.BrazeAnalyticsType.Dismiss);

            RemoveLogo();
        }

        private void OnFailed(ToastFailedEventArgs eventArgs)
        {
            Log.Error("Failed to show Braze notification: " + eventArgs.ErrorCode?.Message);
            RemoveLogo();
        }

        /// <summary>
        /// Deletes the file named by the current message's Logo, which is either the card's
        /// ImageUri or the default logo name. File.Delete does not throw for a missing file, and
        /// any other exception is logged as a warning and swallowed.
        /// </summary>
        private void RemoveLogo()
        {
            try
            {
                if (Message is BrazeNotificationMessage message)
                {
                    File.Delete(message.Logo);
                }
            }
            catch (Exception e)
            {
                Log.Warn("Failed to delete Braze icon.", e);
            }
        }
    }
}
