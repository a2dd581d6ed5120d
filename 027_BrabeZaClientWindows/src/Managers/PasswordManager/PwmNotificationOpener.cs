/*
 * Shared action behind both the bump and the toast: it opens the password manager store page in
 * the user's browser, then records that the notification was acted on by saving
 * UiPasswordManagerNotificationActivated as true.
 */
using System;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Proteus.Adapter.Services.Parameters;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.Managers.PasswordManager
{
	public class PwmNotificationOpener : IPwmNotificationOpener
	{
		protected static readonly ILog Log = LogManager.GetLogger<PwmNotificationOpener>();

		private readonly IParameterService _parameterService;
		private readonly IUserWebBrowser _browser;

		public PwmNotificationOpener(IParameterService parameterService, IUserWebBrowser browser)
		{
			_parameterService = parameterService;
			_browser = browser;
		}

		public async Task GetPasswordManager()
		{
			// Open URL
			Log.Info("Opening download URL");
			_browser.OpenUrl(x => x.PasswordManagerChromeStore);

			// Save parameter
			Log.Info("Saving activated status to parameters");
			// Only the save is guarded: a failure there is logged and the returned task still
			// completes, while an exception from OpenUrl propagates before anything is saved.
			try
			{
				await _parameterService.SetParametersAsync(new Parameter
				{
					UiPasswordManagerNotificationActivated = true
				});
			}
			catch (Exception ex)
			{
				Log.Error("Failed to save activated status to parameters", ex);
			}
		}
	}
}
