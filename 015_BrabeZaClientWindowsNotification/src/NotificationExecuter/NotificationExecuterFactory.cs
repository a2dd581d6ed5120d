/*
 * Builds a lookup from message type name to notification executer. The constructor takes every
 * executer by injection and passes each to Register, which gives it the reporting service.
 * Register then keys it by the runtime type name of its Message, or by an explicitly given type
 * when Message is null. Create looks an executer up either by a raw name, such as a toast tag, or
 * by a UIMessage's type name, and returns null when nothing matches. Keys are simple type names,
 * so two executers whose messages share a name make Dictionary.Add throw while the factory is
 * being constructed.
 */
using System;
using System.Collections.Generic;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.PasswordManager;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Braze;
using BrabeZa.Utils.Services.Reporting;


namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter
{
    public class NotificationExecuterFactory : INotificationExecuterFactory
    {
        /// <summary>
        /// Passed to every executer in Register, including one that ends up with no key.
        /// </summary>
        private readonly IReportingService _reportingService;

        /// <summary>
        /// Keyed by Type.Name, which has no namespace. It is created lazily by the first Register
        /// call and written only during construction.
        /// </summary>
        private Dictionary<string, INotificationExecuter> _executers;

        public NotificationExecuterFactory(IReportingService reportingService,
            ISubscriptionExpiredNotificationsExecuter subscriptionExpiredNotificationsExecuter,
            ISubscriptionExpiringNotificationsExecuter subscriptionExpiringNotificationsExecuter,
            IPaymentFailedNotificationsExecuter paymentFailedNotificationsExecuter, 
            IResetSubscriptionNotificationsExecuter resetSubscriptionNotificationsExecuter,
            IStatusConnectedNotificationExecuter statusConnectedNotificationExecuter,
            IStatusConnectingNotificationExecuter statusConnectingNotificationExecuter,
            IStatusReconnectingNotificationExecuter statusReconnectingNotificationExecuter,
            IStatusConnectionErrorNotificationExecuter statusConnectionErrorNotificationExecuter,
            IStatusConnectionLimitReachedNotificationExecuter statusConnectionLimitReachedNotificationExecuter,
            IStatusDisconnectedNotificationExecuter statusDisconnectedNotificationExecuter, 
            IFreeTrialExpiredJustNowNotificationExecuter freeTrialExpiredJustNowNotificationExecuter,
            IFreeTrialOneDayBeforeExpireNotificationExecuter freeTrialOneDayBeforeExpireNotificationExecuter, 
            IFreeTrialHasntConnectedYetNotificationExecuter freeTrialHasntConnectedYetNotificationExecuter,
            IFreeTrialOneDayAfterStartedNotificationExecuter freeTrialOneDayAfterStartedNotificationExecuter,
            IFreeTrialTwoDaysAfterExpiredNotificationExecuter freeTrialTwoDaysAfterStartedNotificationExecuter, 
            IFreeTrialSevenDaysAfterExpiredNotificationExecuter freeTrialSevenDaysAfterStartedNotificationExecuter,
            IFreeTrialFourteenDaysAfterExpiredNotificationExecuter freeTrialFourteenDaysAfterStartedNotificationExecuter,
            ICancelOemNotActivatedNotificationsExecuter cancelOemNotActivatedNotificationsExecuter,
            IOemNotActivatedNotificationsExecuter oemNotActivatedNotificationsExecuter, 
            IOemUnsecureNetworkNotificationsExecuter oemUnsecureNetworkNotificationsExecuter,
            IOemSecureNetworkNotificationsExecuter oemSecureNetworkNotificationsExecuter,
            IPasswordManagerNotificationsExecuter passwordManagerNotificationsExecuter, 
            IBrazeNotificationExecuter brazeNotificationExecuter)
        {
            // Must be assigned before the Register calls, because each call hands this service to
            // its executer.
            _reportingService = reportingService;

            // Registration order does not affect lookup, but a second executer whose message type
            // has the same name throws here and fails the whole factory.
            Register(subscriptionExpiredNotificationsExecuter);
            Register(subscriptionExpiringNotificationsExecuter);
            Register(paymentFailedNotificationsExecuter);
            Register(resetSubscriptionNotificationsExecuter);

            Register(statusConnectedNotificationExecuter);
            Register(statusConnectingNotificationExecuter);
            Register(statusReconnectingNotificationExecuter);
            Register(statusConnectionErrorNotificationExecuter);
            Register(statusDisconnectedNotificationExecuter);
            Register(statusConnectionLimitReachedNotificationExecuter);

            Register(freeTrialExpiredJustNowNotificationExecuter);
            Register(freeTrialOneDayBeforeExpireNotificationExecuter);
            Register(freeTrialHasntConnectedYetNotificationExecuter);
            Register(freeTrialOneDayAfterStartedNotificationExecuter);
            Register(freeTrialTwoDaysAfterStartedNotificationExecuter);
            Register(freeTrialSevenDaysAfterStartedNotificationExecuter);
            Register(freeTrialFourteenDaysAfterStartedNotificationExecuter);
            Register(cancelOemNotActivatedNotificationsExecuter);
            Register(oemNotActivatedNotificationsExecuter);

            Register(oemUnsecureNetworkNotificationsExecuter);
            Register(oemSecureNetworkNotificationsExecuter);
            Register(passwordManagerNotificationsExecuter);
            // The explicit type is used only when the Braze executer's Message is null; if Message
            // is already set, its runtime type name wins.
            Register(brazeNotificationExecuter, typeof(BrazeNotificationMessage));
        }

        /// <summary>
        /// Register execueter to the factory
        /// </summary>
        /// <param name="notificationExecuter">The instance of notification executer</param>
        /// <param name="messageType">Optional parameter. Used to provide message type if notification does not contain a message type</param>
        private void Register(INotificationExecuter notificationExecuter, Type messageType = null)
        {
            // Lazy creation means the first registered executer also creates the map.
            if (_executers == null) _executers = new Dictionary<string, INotificationExecuter>();
            // Runs before the key checks, so an executer that gets no key still has its reporting
            // behavior set.
            notificationExecuter.SetReportingBehavior(_reportingService);
            // Uses the runtime type, so a subclass instance is keyed by the subclass name rather
            // than the declared message type.
            if (notificationExecuter.Message != null)
            {
                _executers.Add(notificationExecuter.Message.GetType().Name, notificationExecuter);
            }
            else if (messageType != null)
            {
                // When both Message and messageType are null, nothing is added and Create returns
                // null for that executer.
                _executers.Add(messageType.Name, notificationExecuter);
            }
        }

        /// <summary>
        /// Creates a notification executer instance
        /// </summary>
        /// <param name="messageTypeName">Type name of message which the given executer can create/or handle</param>
        /// <returns></returns>
        public INotificationExecuter Create(string messageTypeName)
        {
            // Returns null for a null or empty name, an unbuilt map or an unknown key, instead of
            // throwing KeyNotFoundException.
            return string.IsNullOrEmpty(messageTypeName) || _executers == null || !_executers.ContainsKey(messageTypeName)
                ? null
                : _executers[messageTypeName];
        }

        /// <summary>
        /// Matches by the message's runtime type name, so the message must not be null.
        /// </summary>
        public INotificationExecuter Create(UIMessage message)
        {
            return Create(message.GetType().Name);
        }
    }
}
