/*
 * Screen model for the dedicated IP window. Activation starts a background refresh that loads the
 * subscription status into Info and then sets Loaded and HasDedicatedIp for the view. A failure in
 * that refresh shows a retry dialog, and choosing retry re-enters the same path. User actions copy
 * codes, open the unlock or setup flow, or open web pages, and a completed unlock or setup closes
 * the window and opens the location picker on Recommended. A removed or cancelled subscription, or
 * an unknown unlock error, runs ResetOb1 to drop a selected dedicated IP location.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock;
using BrabeZa.Common.Shared.Threading;
using System.Threading.Tasks;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Platform.Browsers;
using System.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using System;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp
{
    using DipLocation = BrabeZa.Client.Engine.Services.DipLocation;

    public class DedicatedIpViewModel : Screen, IDedicatedIpViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly IDialogService _dialogService;
        private readonly IDedicatedIpService _dedicatedIpService;
        private readonly IAppWindowManager _windowManager;
        private readonly ITaskFactory _taskFactory;
        private readonly IUnlockViewModel _unlockViewModel;
        private readonly IAppUIService _appUIService;
        private readonly IAppContext _appContext;
        private readonly ILocationsService _locationsService;
        private readonly IVpnService _vpnService;
        private readonly IUserWebBrowser _webBrowser;
        /// <summary>
        /// Starts true, so the view stays in the has-dedicated-IP state until the first refresh
        /// sets it.
        /// </summary>
        private bool _hasDedicatedIp = true;

        /// <summary>
        /// Set by RefreshInfo, and null when the service finds no subscription information.
        /// </summary>
        public DedicatedIpInfo Info { get; private set; }
        public bool Loaded { get; private set; }
        public bool IsUnavailable { get; private set; }
        /// <summary>
        /// Built once at construction from the language in effect at that time.
        /// </summary>
        public string WindowTitle { get; } = "BrabeZa - " + LanguageHelper.ReadKey("dedicatedip.window.title");

        public DedicatedIpViewModel(IUserWebBrowser browser, IDialogService dialogService,
            IDedicatedIpService dedicatedIpService,
            IAppWindowManager windowManager, ITaskFactory taskFactory, IUnlockViewModel unlockViewModel,
            IAppUIService appUIService, IAppContext appContext, ILocationsService locationsService,
            IVpnService vpnService, IUserWebBrowser webBrowser)
        {
            _browser = browser;
            _dialogService = dialogService;
            _dedicatedIpService = dedicatedIpService;
            _windowManager = windowManager;
            _taskFactory = taskFactory;
            _unlockViewModel = unlockViewModel;
            _appUIService = appUIService;
            _appContext = appContext;
            _locationsService = locationsService;
            _vpnService = vpnService;
            _webBrowser = webBrowser;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Clears Loaded and notifies the view, so it shows the loading state while the refresh
            // runs.
            Loaded = false;
            NotifyOfPropertyChange(nameof(Loaded));

            // The refresh is started through the task factory and not awaited, so activation
            // returns at once.
            _taskFactory.Run(RefreshDipObserved);
        }

        /// <summary>
        /// Any exception from RefreshDip marks no dedicated IP and shows the retry dialog. Retry
        /// calls this method again, so the loop repeats until a refresh succeeds or the user
        /// closes.
        /// </summary>
        private async Task RefreshDipObserved()
        {
            try
            {
                await RefreshDip();
            }
            catch (Exception)
            {
                HasDedicatedIp = false;
                await ShowDipError();
            }
        }

        public void CopySubscription()
        {
            Clipboard.SetText(Info.SubscriptionCode);
        }

        public void CopyAccessCode()
        {
            Clipboard.SetText(Info.AccessCode);
        }

        public void Unlock()
        {
            // The unlock dialog model is one shared instance, so the current subscription ID is
            // set before each showing.
            _unlockViewModel.SubscriptionId = Info.SubscriptionId;
            bool? isSuccessful = _dialogService.ShowGenericDialog(_unlockViewModel);
            // Only true counts as success; false or null fall through to the unknown-error check.
            if (isSuccessful == true)
            {
                this.TryClose();
                _windowManager.ShowLocationPicker(ScreenType.Recommended);
                return;
            }

            // An unknown unlock error marks the window unavailable and clears any dedicated IP
            // location selection.
            if (_unlockViewModel.IsUnknownError)
            {
                IsUnavailable = true;
                this.ResetOb1();
                NotifyOfPropertyChange(nameof(IsUnavailable));
            }
        }

        public bool HasDedicatedIp
        {
            get => _hasDedicatedIp;
            set
            {
                // Caliburn's Set raises PropertyChanged only when the value actually changes.
                Set(ref _hasDedicatedIp, value);
            }
        }

        public void Close() => this.TryClose();

        public void LearnMore() => _browser.OpenUrl(x => x.DedicatedIp);

        public void Setup()
        {
            // Passes ShowLocationPicker as the callback that receives whether setup completed.
            _windowManager.ShowSetupDedicatedIp(Info.SubscriptionId, ShowLocationPicker);
        }

        public void ViewError()
        {
            ShowDipNotAvailableError();
        }

        private void ShowLocationPicker(bool isSetupCompleted)
        {
            if (isSetupCompleted)
            {
                this.TryClose();
                _windowManager.ShowLocationPicker(ScreenType.Recommended);
            }
        }

        public void ManageSubscription()
        {
            _browser.OpenUrl(urls => urls.Dashboard);
        }

        /// <summary>
        /// On timeout the status is still fetched, and only a null Info counts as no dedicated IP
        /// and shows the retry dialog. Without a timeout, IsDipFound alone decides, and Info is
        /// reloaded only when a subscription was found.
        /// </summary>
        private async Task RefreshDip()
        {
            IsUnavailable = false;
            var response = await _dedicatedIpService.RefreshSubscription();
            if (response.IsTimeout)
            {
                await RefreshInfo();
                if (Info == null)
                {
                    HasDedicatedIp = false;
                    await ShowDipError();
                }
                else
                {
                    HasDedicatedIp = true;
                }
            }
            else
            {
                if (!response.IsDipFound)
                {
                    HasDedicatedIp = false;
                }
                else
                {
                    await RefreshInfo();
                    HasDedicatedIp = true;
                }
            }

            // Loaded is set only after the branch ends, including after an error dialog on the
            // timeout path returns.
            Loaded = true;
            NotifyOfPropertyChange(nameof(Loaded));
        }

        private MessageBoxResult ShowDialogOnUIThread(GenericDialogParams dialogParams)
        {
            // Goes through RunOnUI because this path is reached from the background refresh. Item1
            // is the pressed button.
            return _appUIService.RunOnUI(() => _dialogService.ShowGenericDialog(dialogParams).Item1);
        }

        private async Task ShowDipError()
        {
            var dialogParams = new GenericDialogParams
            {
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.subscriptionrefresh.message.title"),
                CancelText = LanguageHelper.ReadKey("dedicatedip.errors.subscriptionrefresh.close.button.text"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.subscriptionrefresh.retry.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.subscriptionrefresh.caption"),
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.subscriptionrefresh.text"),
                IsCancelVisible = true,
                IsOkDefault = true
            };
            var res = ShowDialogOnUIThread(dialogParams);
            // OK is the Retry button; any other result closes the window.
            if (res == MessageBoxResult.OK)
            {
                await this.RefreshDipObserved();
            }
            else
            {
                this.TryClose(null);
            }
        }

        private void ShowDipNotAvailableError()
        {
            var dialogParams = new GenericDialogParams
            {
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.notavailable.message.title"),
                CancelText = LanguageHelper.ReadKey("dedicatedip.errors.notavailable.contact.button.text"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.notavailable.ok.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.notavailable.caption"),
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.notavailable.text"),
                IsCancelVisible = true,
                IsOkDefault = true
            };
            var res = ShowDialogOnUIThread(dialogParams);

            // Here Cancel is the contact button, which opens the help page and leaves the window
            // open; any other result closes it.
            if (res == MessageBoxResult.Cancel)
            {
                _webBrowser.OpenUrl(urls => urls.HelpError);
            }
            else
            {
                this.TryClose(null);
            }
        }

        private async Task RefreshInfo()
        {
            Info = await _dedicatedIpService.GetStatusAsync();
            // "Removed", "Cancelled"
            if (Info?.Status is DipSubscriptionStatus.Removed or DipSubscriptionStatus.Cancelled)
            {
                // A removed or cancelled subscription drops use of the dedicated IP location
                // before the view is told about the new Info.
                this.ResetOb1();
            }
            NotifyOfPropertyChange(nameof(Info));
        }

        private void ResetOb1()
        {
            // Acts only when the selected location is a dedicated IP location. It disconnects
            // first if connected, then falls back to the default location.
            if (_appContext.Location is DipLocation)
            {
                if (_appContext.CurrentStatus == ApplicationStatus.Connected)
                {
                    _vpnService.Disconnect();
                }

                _locationsService.SetSelectedLocation(_locationsService.DefaultLocation);
            }
        }
    }
}
