/*
 * Decides whether the new-version notice shows by watching two core-service properties, the newest
 * available version and the current status. Whenever either one changes, both current values are
 * passed to SetVisibility. Both subscriptions are marshalled to the dispatcher scheduler and
 * registered with _disposables. CloseNotification lets the user dismiss the notice for this
 * instance, and DownloadNewVersion clears hints and opens the update address in the browser.
 */
using System;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Utils;
using System.Reactive.Linq;

namespace BrabeZa.Client.Windows.X3
{
    public partial class NewVersionAvailableViewModel : StateWithDefaultTransitionViewModel
    {
        private readonly IHintsManager _hintsManager;
        private readonly HintsManagerPropertySetter _hintsManagerPropertySetter;
        private readonly IApplicationCoreService _coreService;
        private readonly ISyncContext _syncContext;
        private bool _newVersionAvailableVisible;
        private readonly IUserWebBrowser _browser;
        private bool _notificationClosed;
        private readonly DisposableHelper _disposables = new DisposableHelper();

        public NewVersionAvailableViewModel(IApplicationCoreService coreService, ISyncContext syncContext, IUserWebBrowser browser, HintsManagerPropertySetter hintsManagerPropertySetter, IHintsManager hintsManager)
        {
            _hintsManager = hintsManager;
            _hintsManagerPropertySetter = hintsManagerPropertySetter;
            _coreService = coreService;
            _syncContext = syncContext;
            _browser = browser;

            BindNewVersionNotifications();
        }

        private void BindNewVersionNotifications()
        {
            // Each handler reads the other value straight from the service, so SetVisibility sees
            // the latest pair whichever property fired.
            _coreService.ObserveProperty(x => x.NewestAvailableVersion)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe((version =>
                {
                    SetVisibility(version, _coreService.CurrentStatus);
                })).DeferredDispose(_disposables);

            _coreService.ObserveProperty(x => x.CurrentStatus)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe((status =>
                {
                    SetVisibility(_coreService.NewestAvailableVersion, status);
                })).DeferredDispose(_disposables);
        }

        public void DownloadNewVersion()
        {
            _hintsManagerPropertySetter.DisableAllHints();
            _hintsManager.MakeUnvisibleConnectingHints();
            BrowserHelper.OpenUrl(_browser, this, _coreService.NewVersionUrl.ToString());
        }

        public bool NewVersionAvailableVisible
        {
            // Closing takes priority: once _notificationClosed is true, the getter returns false
            // even if the field is later set to true.
            get { return _newVersionAvailableVisible && !_notificationClosed; }
            set
            {
                // The comparison uses the raw field rather than the getter, so a change is still
                // recorded after the notice was closed.
                if (value.Equals(_newVersionAvailableVisible))
                    return;
                this.SetProperty(ref _newVersionAvailableVisible, value, "NewVersionAvailableVisible");
            }
        }

        public void CloseNotification()
        {
            _notificationClosed = true;
            // The backing field does not change here, so the notification is raised by hand to
            // make bindings read the getter again.
            NotifyOfPropertyChange(()=>NewVersionAvailableVisible);
        }
    }
}
