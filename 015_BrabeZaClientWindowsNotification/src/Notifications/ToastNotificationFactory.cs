/*
 * Turns a UIMessage into a ToastContentBuilder. The title and description become two text lines,
 * followed by the scenario, optional logo, buttons, optional hero image and duration. Logo and
 * image names go through the icon extractor, and its result must be an absolute URI, or the Uri
 * constructor throws.
 */
using System;
using System.Linq;
using Common.Logging;
using BrabeZa.Client.Windows.Notification.App.Messages;
using Microsoft.Toolkit.Uwp.Notifications;


namespace BrabeZa.Client.Windows.Notification.App.Notifications
{
    /// <summary>
    ///     Builds toast ContentBuilder
    /// </summary>
    public class ToastNotificationFactory : IToastNotificationFactory
    {
        private readonly IToastMessageIconExtractor _toastMessageIconExtractor;

        /// <summary>
        ///     Initialize toast builder
        /// </summary>
        public ToastNotificationFactory(IToastMessageIconExtractor toastMessageIconExtractor)
        {
            _toastMessageIconExtractor = toastMessageIconExtractor;
        }

        public ToastContentBuilder CreateToastNotificationBuilder(UIMessage message)
        {


            // The default Duration selects the Reminder scenario and later leaves the duration
            // unset; any other value gives the Default scenario and an explicit duration. Example:
            // Long gives Default with Long, and any other non-default value gives Default with
            // Short.
            var toastContentBuilder = new ToastContentBuilder()
                .AddText(message.Title)
                .AddText(message.Description)
                .SetToastScenario(message.Duration == default(UIMessageDurationType)
                    ? ToastScenario.Reminder
                    : ToastScenario.Default);

            // A logo is added only for a non-empty name.
            if (!string.IsNullOrEmpty(message.Logo))
            {
                toastContentBuilder.AddAppLogoOverride(new Uri(_toastMessageIconExtractor.ExtractIcon(message.Logo)),
                    ToastGenericAppLogoCrop.None);
            }

            // Buttons follow the order of MessageActions. Each action's Arg becomes the button
            // argument, and ToastMessageActionExecuter looks actions up by that same Arg.
            message.MessageActions.ToList()
                .Select(x => new ToastButton(x.Text, x.Arg)).ToList()
                .ForEach(x => toastContentBuilder.AddButton(x));

            if (!string.IsNullOrEmpty(message.Image))
            {
                toastContentBuilder.AddHeroImage(new Uri(_toastMessageIconExtractor.ExtractIcon(message.Image)));
            }

            // Uses the same default check as the scenario choice above, so Reminder toasts never
            // get an explicit duration.
            if (message.Duration != default(UIMessageDurationType))
            {
                toastContentBuilder.SetToastDuration(message.Duration == UIMessageDurationType.Long
                    ? ToastDuration.Long
                    : ToastDuration.Short);
            }

            return toastContentBuilder;
        }
    }
}
