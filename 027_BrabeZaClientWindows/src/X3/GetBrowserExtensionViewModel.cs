/*
 * View model for the notification that invites the user to install a browser extension. The
 * constructor subscribes to the new-version flag of the NewVersionAvailableViewModel and to the
 * core service's status, moves both onto the dispatcher, and re-runs ShowNotification on each
 * change. GetBrowserExtensionVisible combines a stored visibility flag with a closed flag. Closing
 * stores the choice in user settings, while clicking the notification opens the extension page in
 * a chosen browser, or else the options window, and then hides the notification. Subscriptions are
 * held in a DisposableHelper.
 */
using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Client.Windows.Properties;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3
{
	/// <summary>
	///     Handle Get Browser Extension Notification View
	/// </summary>
	public partial class GetBrowserExtensionViewModel : StateWithDefaultTransitionViewModel
	{
		public GetBrowserExtensionViewModel(IApplicationCoreService coreService, ISyncContext syncContext, IUserWebBrowser browser, IAppWindowManager appWindowManager,
			IHintsManagerPropertySetter hintsManagerPropertySetter, IHintsManager hintsManager)
		{
			_coreService = coreService;
			_syncContext = syncContext;
			_browser = browser;
			_appWindowManager = appWindowManager;
			_hintsManager = hintsManager;
			_hintsManagerPropertySetter = hintsManagerPropertySetter;
			// Subscriptions are set up first so later changes trigger ShowNotification again, and
			// the direct call then handles the state present at construction.
			BindGetChromeExtensionNotification();
			ShowNotification();
		}

		private void BindGetChromeExtensionNotification()
		{
			// Resolved from the IoC container, so the subscription follows whichever instance the
			// container returns.
			NewVersionAvailableViewModel newVersionAvailable = IoC.Get<NewVersionAvailableViewModel>();
			newVersionAvailable.ObserveProperty(u => u.NewVersionAvailableVisible)
			                                     .ObserveOn(_syncContext.DispatcherScheduler)
			                                     .Subscribe(
				                                     newVersion =>  ShowNotification())
			                                     .DeferredDispose(_disposables);
			_coreService.ObserveProperty(u => u.CurrentStatus)
			            .ObserveOn(_syncContext.DispatcherScheduler)
			            .Subscribe(
				            (ApplicationStatus currentStatus) => ShowNotification())
			            .DeferredDispose(_disposables);
		}

		public bool GetBrowserExtensionVisible
		{
			// Returns false once the notification has been closed in this session, whatever the
			// stored flag holds.
			get { return _getBrowserExtensionVisible && !_notificationClosed; }
			set
			{
				// An unchanged value returns early, so no change notification is raised.
				if (value.Equals(_getBrowserExtensionVisible))
				{
					return;
				}

				this.SetProperty(ref _getBrowserExtensionVisible, value);
			}
		}

		public void CloseNotification()
		{
			_notificationClosed = true;
			// Saved to the application's user settings so that the closed choice outlasts the
			// current run.
			Settings.Default.IsBrowserExtensionNotificationClosed = true;
			Settings.Default.Save();
			// Raised by hand because setting the closed field does not notify, yet the getter
			// depends on it.
			NotifyOfPropertyChange(() => GetBrowserExtensionVisible);
		}

		public void GetBrowserExtensionNotification()
		{
			_hintsManagerPropertySetter.DisableAllHints();
			_hintsManager.MakeUnvisibleConnectingHints();

			// Order of choice: Chrome as default, Firefox as default, Chrome installed, Firefox
			// installed; if none of these holds, the options window opens.
			if (_browser.IsChromeDefaultBrowser)
			{
				BrowserHelper.OpenUrl(_browser, this, u => u.InstallBrowserExtensionFromNotification, Browser.Chrome);
			}
			else if (_browser.IsFirefoxDefaultBrower)
			{
				BrowserHelper.OpenUrl(_browser, this, u => u.InstallBrowserExtensionFromNotification, Browser.Firefox);
			}
			else if (_browser.IsChromeInstalled)
			{
				BrowserHelper.OpenUrl(_browser, this, u => u.InstallBrowserExtensionFromNotification,Browser.Chrome);
			}
			else if (_browser.IsFirefoxInstalled)
			{
				BrowserHelper.OpenUrl(_browser, this, u => u.InstallBrowserExtensionFromNotification, Browser.Firefox);
			}
			else
			{
				_appWindowManager.ShowOptions(true);
			}

			_closeIfNotificationClicked = true;
			GetBrowserExtensionVisible = false;
			// Raised explicitly because the setter returns early when the stored flag is already
			// false.
			NotifyOfPropertyChange(() => GetBrowserExtensionVisible);
		}

		private readonly ISyncContext _syncContext;
		private bool _notificationClosed;

		private readonly DisposableHelper _disposables = new DisposableHelper();

		private readonly IUserWebBrowser _browser;
		private readonly IAppWindowManager _appWindowManager;
		private readonly IApplicationCoreService _coreService;
		private bool _getBrowserExtensionVisible;

		private readonly IHintsManagerPropertySetter _hintsManagerPropertySetter;
		private readonly IHintsManager _hintsManager;
		private bool _closeIfNotificationClicked;
	}
}
