/*
 * Tests two executers whose input comes from outside the core status. The password-manager hint is
 * pushed through a Subject<bool> returned as IsActive. The content-card executer acts on a
 * virtual-clock tick, and the test checks which card it picks, the message it builds, and the
 * impressions and link its button sends.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using BrabeZa.Client.Proteus.Adapter.Services.Braze;
using BrabeZa.Client.Windows.Managers.PasswordManager;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Braze;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.PasswordManager;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using Moq;
using Xunit;

namespace BrabeZa.Notification.Tests
{
    public class PasswordManagerAndBrazeTests
    {
        /// <summary>
        /// N5: the client's IPwmToastManager.IsActive → PasswordManagerNotificationsExecuter → the hint toast, then the next hint.
        /// </summary>
        [Fact]
        public void Each_activation_replaces_the_password_manager_hint_and_moves_to_the_next()
        {
            var env = new Env();
            // The Subject lets the test push activation values synchronously.
            var isActive = new Subject<bool>();
            var pwm = new Mock<IPwmToastManager>();
            pwm.Setup(x => x.IsActive).Returns(isActive);
            // A completed task lets the setup action finish at once.
            pwm.Setup(x => x.GetPasswordManager()).Returns(Task.CompletedTask);
            new PasswordManagerNotificationsExecuter(env.Provider.Object, env.Language.Object, env.Storage, env.Settings.Object, pwm.Object, env.Sync.Object);

            // True, false, true yields two hints: false shows nothing, and each true moves to the
            // next hint.
            isActive.OnNext(true);
            isActive.OnNext(false);
            isActive.OnNext(true);

            Assert.Equal(2, env.Shown.Count);
            var message = Assert.IsType<PasswordManagerMessage>(env.Shown[1]);
            // Showing the second hint closed the first one, toast1.
            Assert.Equal(new[] { "toast1" }, env.Closed);
            pwm.Verify(x => x.SwitchToNext(), Times.Exactly(2));
            // Finds the setup button by its Arg; invoking it must call GetPasswordManager.
            message.MessageActions.Find(a => a.Arg == "PasswordManagerMessage#setup").Action();
            pwm.Verify(x => x.GetPasswordManager());
        }

        /// <summary>
        /// N6: 026's IBrazeNotificationService.NativeNotifications → BrazeNotificationExecuter → the toast of the first card by
        /// priority, with its Normal impression; its button opens the card's link and sends the Click impression.
        /// </summary>
        [Fact]
        public void The_first_native_card_by_priority_is_shown_and_its_impressions_are_tracked()
        {
            var env = new Env();
            var braze = new Mock<IBrazeNotificationService>();
            var features = new Mock<IFeatureProvider>();
            features.Setup(x => x.HasFeature(Features.D26)).Returns(true);
            // The cards are listed out of priority order; "first", with priority 1, has to win
            // over "later", with 5, even though it comes second.
            braze.Setup(x => x.NativeNotifications).Returns(new List<ContentCard>
            {
                new ContentCard { Id = "later", Priority = 5, Title = "Later" },
                new ContentCard { Id = "first", Priority = 1, Title = "First", Url = "https://example.invalid/offer", LinkText = "Open", Extras = { ["hero"] = NotificationImageConstants.HeroPasswordManager } },
            });
            new BrazeNotificationExecuter(env.Sync.Object, env.Browser.Object, env.Language.Object, env.Storage, env.Provider.Object,
                features.Object, braze.Object);

            // One virtual second is enough for the executer's check to run.
            env.Advance(TimeSpan.FromSeconds(1));

            var message = Assert.IsType<BrazeNotificationMessage>(Assert.Single(env.Shown));
            // The logo stays the default, while Image comes from the card's "hero" extra.
            Assert.Equal(("first", "First", NotificationImageConstants.DefaultBrabeZaLogo, NotificationImageConstants.HeroPasswordManager),
                (message.ContentCardId, message.Title, message.Logo, message.Image));
            // Showing the card sends the Normal impression.
            braze.Verify(x => x.TrackImpression("first", TrackBrazeImpressionRequest.Types.BrazeAnalyticsType.Normal));

            // The only action is the card's link button.
            Assert.Single(message.MessageActions).Action();
            // OpenUrl takes a function of IAppUrls, so the test checks only that it was called.
            env.Browser.Verify(x => x.OpenUrl(It.IsAny<Func<IAppUrls, Uri>>()));
            braze.Verify(x => x.TrackImpression("first", TrackBrazeImpressionRequest.Types.BrazeAnalyticsType.Click));
        }
    }
}
