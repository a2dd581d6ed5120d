/*
 * Offers a contact action for a billing verification screen: ContactSupport composes a mail
 * message holding the current subscription ID and instructions for proving payment, then hands a
 * mailto URI to the shell so the default mail client opens a prefilled draft.
 */
using System;
using System.Diagnostics;
using System.Text;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.X3.Shared;

namespace BrabeZa.Client.Windows.X3
{
    public class FraudsterViewModel: Screen, IFraudsterViewModel, IStateDriven
    {
        private readonly ISubscriptionService _subscriptionService;

        public FraudsterViewModel(ISubscriptionService subscriptionService)
        {
            _subscriptionService = subscriptionService;
        }

        /// <summary>
        /// Set by whoever drives the state machine; this class only stores it.
        /// </summary>
        public SM.IState<Engine.ApplicationStatus, SM.StatusParams> CurrentState { get; set; }

        public void ContactSupport()
        {
            var recipientAddress = "support@helpdesk.example";
            var subject = "Billing Verification";
            var messageContent = new StringBuilder();
            // The subscription ID is read at click time, so it reflects the subscription service's
            // current value.
            messageContent.AppendLine("Subscription ID: " + _subscriptionService.Subscription.SubscriptionId);
            messageContent.AppendLine();
            messageContent.AppendLine("Did you pay with a credit card?");
            messageContent.AppendLine("Please include a photo of the credit card you used (with ONLY the last 4 digits and name exposed).");
            messageContent.AppendLine();
            messageContent.AppendLine("Didn't pay with a credit card?");
            messageContent.AppendLine("Please include your phone number (with country code) and the best time we can call you.");
            messageContent.AppendLine("1. Phone Number:");
            messageContent.AppendLine("2. Time to reach me (include timezone):");
            messageContent.AppendLine();
            // Percent-encodes the body so line breaks and punctuation survive inside the URI
            // query.
            var messageContentEncoded = Uri.EscapeDataString(messageContent.ToString());

            // Any failure to launch the mail handler, for example when none is registered, is
            // swallowed, so the button then does nothing visible.
            try
            {
                Process.Start(new ProcessStartInfo("mailto:" + recipientAddress + "?subject=" + subject + "&body=" + messageContentEncoded) { UseShellExecute = true });
            }
            catch (Exception)
            {
            }
        }
    }
}
