/*
 * Backs the screen shown after an installation failure. It offers three actions: reboot the
 * machine, open a troubleshooting page, or open a contact-support page. Both pages are built from
 * URL templates supplied by the browser helper, with the running client version filled in.
 * Troubleshooting first saves diagnostic logs.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Services.Platform;
using System;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class InstallationErrorViewModel : Screen
    {
        private static readonly ILog Log = LogManager.GetLogger<InstallationErrorViewModel>();
        private readonly IUserWebBrowser _browser;
        private readonly IUpdateService _updateService;
        private readonly ILogsUserService _logsUserService;
        private readonly IPlatformServices _platformServices;

        public InstallationErrorViewModel(IUpdateService updateService, IUserWebBrowser browser, ILogsUserService logsUserService, IPlatformServices platformServices)
        {
            // The constructor does no null checks, so a missing dependency only shows up when the
            // action that uses it is invoked.
            _updateService = updateService;
            _browser = browser;
            _logsUserService = logsUserService;
            _platformServices = platformServices;
        }

        public void Reboot()
        {
            _platformServices.RebootMachine();
        }

        public void Troubleshoot()
        {
            // Saving after installation failed will help bring more information to the analysis of the failure
            try
            {
                // The save name is "BrabeZa-" followed by the local time in the
                // yyyy-MM-dd_HH_mm_ss pattern, so repeated saves in different seconds get distinct
                // names.
                _logsUserService.SaveLogsToLocation($"BrabeZa-{DateTime.Now:yyyy-MM-dd_HH_mm_ss}", null);
            }
            catch (Exception ex)
            {
                // A failed save is only logged, so the troubleshooting page still opens below.
                Log.Error("Error on saving diagnostic information", ex);
            }

            // The template's OriginalString is a format string, and the current version fills its
            // {0} placeholder before the result is parsed back into a Uri.
            _browser.OpenUrl(u => new Uri(string.Format(u.InstallationFailedTroubleshoot.OriginalString, _updateService.CurrentVersion)));
        }

        public void ContactSupport()
        {
            // Uses the same version substitution as Troubleshoot but with the contact-support
            // template, and saves no logs first.
            _browser.OpenUrl(u => new Uri(string.Format(u.InstallationFailedContactSupport.OriginalString, _updateService.CurrentVersion)));
        }
    }
}
