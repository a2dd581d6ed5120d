/*
 * Subclasses the subscription expiring notice for the simulator. It forwards its six dependencies
 * to the base and then sets DaysToExpire to a fixed 3, so the notice no longer depends on the real
 * subscription.
 */
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    /// <summary>
    /// Simulator variant of the expiring notice that always counts three days left.
    /// </summary>
    public class SubscriptionExpiringMessageStub : SubscriptionExpiringMessage
    {
        /// <summary>
        /// The sync context is the engine's ISyncContext; MEF fills the storage with the export
        /// named PreferencesSideStorage, and all arguments reach the base in order.
        /// </summary>
        public SubscriptionExpiringMessageStub(IUserWebBrowser browser, ISubscriptionService subscriptionService, Engine.ISyncContext syncContext, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(browser, subscriptionService, syncContext, languageService, sideStorage, settingsService)
        {
        }

        /// <summary>
        /// The base step runs first, so the fixed count replaces any DaysToExpire value it
        /// computed.
        /// </summary>
        protected override void OnPreInit()
        {
            base.OnPreInit();
            DaysToExpire = 3;
        }
    }
}
