/*
 * Builds a prefilled support email and hands it to the system's mailto handler. SendEmail gathers
 * the app version, the Windows version, the user's text, the subscription ID and the logs into a
 * body. It then escapes that body and trims it to fit a mailto URI before launching. The caller
 * fills in the text properties before the dialog is shown, and SendEmail and Ok both close the
 * dialog when done.
 */
using Caliburn.Micro;
using System;
using System.Diagnostics;
using System.Text;
using Common.Logging;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;

namespace BrabeZa.Client.Windows.Main
{
    public class ContactUsDialogViewModel : DetectActiveWindowScreen, IContactUsDialogViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<ContactUsDialogViewModel>();

        private readonly ILogsUserService _logsService;
        private readonly IUpdateService _updateService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISystemService _systemService;

        /// <summary>
        /// Cap on the unescaped body length, applied before escaping.
        /// </summary>
        private const int UriMaxLength = 32765;
        /// <summary>
        /// Cap on the escaped body length; a truncation notice is appended after cutting, so the
        /// final body can run slightly past it.
        /// </summary>
        private const int MailToUriMaxLength = 1950;

        public ContactUsDialogViewModel(
                IUpdateService updateService,
                ISubscriptionService subscriptionService,
                ILogsUserService logsService,
                ISystemService systemService,
                IWindowIdleDetector windowIdleDetector)
            : base(windowIdleDetector)
        {
            _logsService = logsService;
            _updateService = updateService;
            _subscriptionService = subscriptionService;
            _systemService = systemService;
        }

        public string WindowTitle { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        public string OkButtonText { get; set; }
        public bool IsSendMailVisible { get; set; }
        public string UserText { get; set; }

        public void SendEmail()
        {
            // When Subscription is null, requests updated info first, since the body reads
            // SubscriptionId below.
            if (_subscriptionService.Subscription == null)
            {
                _subscriptionService.GetUpdatedSubscriptionInfo();
            }

            var supportEmail = "support@helpdesk.example";
            var subject = "Help request from an BrabeZa app for Windows";
            var appVersion = _updateService.CurrentVersion.Major + "." +
                             _updateService.CurrentVersion.Minor + "." +
                             _updateService.CurrentVersion.Build + " (" +
                             _updateService.CurrentVersion.Revision + ")";
            var sb = new StringBuilder();
            sb.AppendLine("Hello BrabeZa Support,");
            sb.AppendLine();
            sb.AppendLine(string.Format("I’m having problems on my Windows app version: {0}, OS Version: {1}.",
                appVersion, _systemService.GetFriendlyWindowsVersion()));
            sb.AppendLine();
            sb.AppendLine("Here’s an additional message from me:");
            sb.AppendLine();
            sb.AppendLine(UserText);
            sb.AppendLine();
            sb.AppendLine("Subscription ID: " + _subscriptionService.Subscription.SubscriptionId);
            sb.AppendLine();
            sb.AppendLine("Logs: " + _logsService.GetLogs(false));
            sb.AppendLine();

            var body = sb.ToString();

            if (body.Length > UriMaxLength)
            {
                body = body.Substring(0, UriMaxLength);
            }

            // Escaping can expand one character into several %XX triplets, so the escaped text is
            // checked against the limit again below.
            var bodyEncoded = Uri.EscapeDataString(body);

            // Mailto uri has a max length which is about 2055 characters.
            // We wil try to stay within that limit. If we exceed it, we will just truncate it.
            if (bodyEncoded.Length > MailToUriMaxLength)
            {
                var cutLength = MailToUriMaxLength;
                // Searches only indexes 1949 and 1948: a '%' there starts a triplet that the cut
                // at 1950 would split, e.g. '%E2' at 1948 would leave '%E', so the cut moves back
                // to that '%'.
                var lastEscape = bodyEncoded.LastIndexOf('%', cutLength - 1, 2);
                if (lastEscape >= 0)
                {
                    cutLength = lastEscape;
                }
                bodyEncoded = bodyEncoded.Substring(0, cutLength);
                bodyEncoded += Uri.EscapeDataString(
                    Environment.NewLine + "[Message is too long and automatically truncated]");
            }

            try
            {
                // UseShellExecute lets the OS open the default mail client for the mailto URI; a
                // failure is only logged, and the dialog closes either way.
                Process.Start(new ProcessStartInfo("mailto:" + supportEmail + "?subject=" + subject + "&body=" + bodyEncoded) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            this.TryClose();
        }

        /// <summary>
        /// Closes without sending anything.
        /// </summary>
        public void Ok()
        {
            this.TryClose();
        }
    }
}
