/*
 * Builds the payment-failed notification on the subscription base, which supplies the logo and the
 * Samsung-dependent duration. OnInit adds the localised texts and a single button that opens the
 * client app's payment-failed view. No hero image is set, so Image keeps whatever it already held.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class PaymentFailedMessage : SubscriptionStatusUIMessageBase
    {
        private readonly IClientUIService _clientUIService;

        public PaymentFailedMessage(ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService, IClientUIService clientUIService) : base(languageService, sideStorage, settingsService)
        {
            _clientUIService = clientUIService ?? throw new ArgumentNullException(nameof(clientUIService));
        }

        protected override void OnInit()
        {
            // This is called first so the base's Logo is in place; everything else is set after
            // it.
            base.OnInit();

            Title = LanguageHelper.ReadKey("notification.error_payment_failed.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.error_payment_failed.text", GetLanguage());

            // Arg becomes "PaymentFailedMessage#paymentfailed", and the lambda calls the service
            // only when clicked.
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#paymentfailed",
                Text = LanguageHelper.ReadKey("notification.error_payment_failed_update.button_label", GetLanguage()),
                Action = () => _clientUIService.OpenClientAppPaymentFailed()
            });
        }
    }
}
