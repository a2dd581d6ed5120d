/*
 * Routes requests to open the app's secondary windows and dialogs. It decides from the current
 * application status and the loaded preferences whether to show a screen now, wait, or drop the
 * request. Each public Show method passes a decision function to ShowOrDelay, which resolves the
 * screen from IoC and opens it, or hands the decision to Delay to wait for later status or
 * preference changes. A screen that is already active is restored, re-activated or toggled closed
 * instead of being opened again. The constructor's subscriptions close the secondary windows
 * whenever status turns NotActivated, and apply the start-minimized preference once.
 */
namespace BrabeZa.Client.Windows.Managers
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using Caliburn.Micro;
    using global::Common.Logging;
    using ILog = global::Common.Logging.ILog;
    using LogManager = global::Common.Logging.LogManager;
    using Engine;
    using Framework;
    using LocationPicker;
    using Main;
    using Managers.Urls;
    using Options;
    using Platform.Browsers;
    using IUserWebBrowser = Platform.Browsers.IUserWebBrowser;
    using SpeedTest;
    using X3;
    using X3.Simulation;
    using X3.SM;
    using X3.SetUpOtherDevices;
    using X3.VPN;
    using X3.VPN.DedicatedIp;
    using X3.VPN.DedicatedIp.Setup;
    using Languages.Service;
    using Engine.Services;
    using System.Reactive.Linq;
    using BrabeZa.Utils;
    using Utils;
    using BrabeZa.Utils.Services.Localization;
    using BrabeZa.Common.Shared.FeatureFlags;
    using BrabeZa.Common.Shared;

    public class AppWindowManager : IAppWindowManager
    {
        private static readonly ILog Log = LogManager.GetLogger<AppWindowManager>();

        /// <summary>
        /// Outcome of a show decision: Execute opens the screen now, Delay waits for a later status
        /// or preferences change to decide again, and Cancel drops the request.
        /// </summary>
        private enum DelayAction
        {
            Execute,
            Delay,
            Cancel,
        }

        private readonly IWindowManager _windowManager;
        private readonly IAppUIService _appUiService;
        private readonly IAppContext _context;
        private readonly IUserWebBrowser _browser;
        private readonly IPreferencesService _prefsService;
        private readonly IDialogService _dialogService;
        private readonly IFeatureProvider _featureProvider;
        private readonly ILanguageService _languageService;

        public AppWindowManager(
            IWindowManager windowManager,
            IAppUIService appUiService,
            IAppContext context,
            IApplicationCoreService coreService,
            IUserWebBrowser browser,
            IPreferencesService prefsService,
            IDialogService dialogService,
            IFeatureProvider featureProvider,
            ILanguageService languageService)
        {
            Guard.NotNull(() => windowManager, windowManager);
            Guard.NotNull(() => appUiService , appUiService);
            Guard.NotNull(() => context, context);
            Guard.NotNull(() => coreService, coreService);
            Guard.NotNull(() => browser, browser);
            Guard.NotNull(() => prefsService, prefsService);
            Guard.NotNull(() => dialogService, dialogService);

            _windowManager = windowManager;
            _appUiService = appUiService;
            _context = context;
            _browser = browser;
            _prefsService = prefsService;
            _dialogService = dialogService;
            _featureProvider = featureProvider;
            _languageService = languageService;

            // Each state change whose status maps to NotActivated resets the speed test's closing
            // flag and closes every secondary window; a null state maps to Unknown, so it does not
            // trigger this.
            _context.ObserveProperty(x => x.CurrentState)
                .Where(x => GetStatus(x) == ApplicationStatus.NotActivated)
                .Subscribe((x) =>
                {
                    IoC.Get<ISpeedTestViewModel>().CancelSpeedTesingWhenClosing = false;
                    CloseSecondaryWindows();
                });

            // Only the first non-null preferences are used, so StartUIMinimized hides the shell
            // once, and later preference changes do not hide it again.
            prefsService.ObserveProperty(x => x.Preferences).Where(x => x != null).FirstAsync().Subscribe(
                        pref =>
                        {
                            if (pref.StartUIMinimized)
                                Execute.OnUIThreadAsync(async () => MinimizeAndHide());
                        });
        }

        public void ShowLocationPicker(
            ScreenType? screenType = null,
            Action<ILocationPickerViewModel> afterShow = null,
            bool toggle = false)
        {
            // Waits until the app is active and preferences have loaded; the speed test is closed
            // before the picker shows, and screenType is applied only when given, so null keeps
            // the picker's current type.
            ShowOrDelay<ILocationPickerViewModel>(
                (status, prefs) => status.IsActive() && prefs != null
                                       ? DelayAction.Execute
                                       : DelayAction.Delay,
                screen =>
                {
                    IoC.Get<ISpeedTestViewModel>().TryClose();
                    if (screenType != null)
                    {
                        screen.ScreenType = screenType.Value;
                    }
                },
                afterShow,
                toggle);
        }

        public void ShowSpeedTest()
        {
            // Opens only while the status is NotConnected; any other active status cancels, and an
            // inactive status keeps waiting, so a call made before activation may open later or be
            // dropped.
            ShowOrDelay<ISpeedTestViewModel>(
                (status, prefs) =>
                {
                    if (!status.IsActive())
                    {
                        return DelayAction.Delay;
                    }

                    return status == ApplicationStatus.NotConnected ? DelayAction.Execute : DelayAction.Cancel;
                },
                screen =>
                {
                    IoC.Get<ILocationPickerViewModel>().TryClose();
                });
        }

        public void ShowOptions(bool showBrowserTab = false)
        {
            ShowOrDelay<IOptionsViewModel>(
                (status, prefs) => status.IsActive() && prefs != null ? DelayAction.Execute : DelayAction.Delay,
                screen =>
                {
                    // With showBrowserTab true the tab index becomes 5; otherwise the screen keeps
                    // the tab it already had.
                    screen.SelectedTabIndex = showBrowserTab ? 5 : screen.SelectedTabIndex;
                });
        }

        public void ShowDedicatedIp()
        {
            Show<IDedicatedIpViewModel>();
        }

        public void ShowSetupDedicatedIp(string dipSubscriptionId, Action<bool> onSetupCompleted)
        {
            // Shown modally, so when a new dialog is opened afterShow runs once ShowDialog returns
            // and reports IsSetupCompleted to the caller; the subscription id is set before
            // showing.
            ShowModal<ISetupViewModel>(
                screen =>
                {
                    screen.DipSubscriptionId = dipSubscriptionId;
                },
                model =>
                {
                    onSetupCompleted(model.IsSetupCompleted);
                });
        }

        public void ShowOptions(int tabIndex)
        {
            ShowOrDelay<IOptionsViewModel>(
                (status, prefs) => status.IsActive() && prefs != null ? DelayAction.Execute : DelayAction.Delay,
                screen =>
                {
                    screen.SelectedTabIndex = tabIndex;
                });
        }

        public void ShowHelp()
        {
            // Computed once at call time, so a delayed run below uses the feature and language
            // values from this moment, not from when the wait ends.
            bool isLiveChatEnabled = _featureProvider.HasFeature(Features.LiveChat) && _languageService.CurrentLanguage == Langs.English;
            // Three cases: an Unknown status waits for any known status and then opens a URL; a
            // known but inactive status opens a URL at once; an active status opens live chat or,
            // without it, the in-app contact screen.
            if (GetStatus(_context.CurrentState) == ApplicationStatus.Unknown)
            {
                Delay(
                   (status, _) => status == ApplicationStatus.Unknown ? DelayAction.Delay : DelayAction.Execute,
                    () =>
                {
                    if (isLiveChatEnabled)
                    {
                        _browser.OpenUrl(u => u.LiveChat);
                    } 
                    else
                    {
                        _browser.OpenUrl(u => u.SysTrayContactUs);
                    }
                });
            }
            else if (!GetStatus(_context.CurrentState).IsActive())
            {
                if (isLiveChatEnabled)
                {
                    _browser.OpenUrl(u => u.LiveChat);
                }
                else
                {
                    _browser.OpenUrl(u => u.SysTrayContactUs);
                }
            } 
            else
            {
                if (isLiveChatEnabled)
                {
                    _browser.OpenUrl(u => u.LiveChat);
                }
                else
                {
                    // Reached only in an active status; the inactive branches open the tray
                    // contact URL instead.
                    Show<IContactUsViewModel>();
                }
            }
            
        }

        public void ShowDiagnostics()
        {
            Show<IDiagnosticsViewModel>();
        }

        public void ShowAbout()
        {
            Show<IAboutBrabeZaViewModel>();
        }

        public void ShowSimulator()
        {
        }

        public void ShowSetUpOtherDevices()
        {
            Show<ISetUpOtherDevicesViewModel>();
        }

        public void ShowPaymentFailed()
        {
            // An active status runs now, Unknown waits, and any other inactive status drops the
            // request, so no payment message is kept for later.
            ShowOrDelay<IShellViewModel>(
                (status, prefs) =>
                {
                    if (status.IsActive())
                    {
                        return DelayAction.Execute;
                    }

                    if (status == ApplicationStatus.Unknown)
                    {
                        return DelayAction.Delay;
                    }

                    return DelayAction.Cancel;
                },
                null,
                screen =>
                {
                    // The message is shown only when the shell's current item is the VPN screen;
                    // otherwise nothing is shown.
                    if (screen.ActiveItem is IVpnViewModel vpnScreen)
                    {
                        vpnScreen.SubscriptionError.ShowPaymentFailed();
                    }
                },
                false);
        }

        public void CloseSecondaryWindows()
        {
            Log.Debug("Attempting to close all windows...");

            // Open dialogs are closed first, then each listed screen is asked to close.
            _dialogService.CloseAnyOpenedDialog();

            IoC.Get<ILocationPickerViewModel>().TryClose();
            IoC.Get<ISpeedTestViewModel>().TryClose();
            IoC.Get<IContactUsViewModel>().TryClose();
            IoC.Get<IAboutBrabeZaViewModel>().TryClose();
            IoC.Get<IOptionsViewModel>().TryClose();
            IoC.Get<IDiagnosticsViewModel>().TryClose();
            IoC.Get<ISimulatorViewModel>().TryClose();
            IoC.Get<ISetUpOtherDevicesViewModel>().TryClose();
            IoC.Get<IDedicatedIpViewModel>().TryClose();
            IoC.Get<ISetupViewModel>().TryClose();

            Log.Debug("All windows closed.");
        }

        public void MinimizeAndHide()
        {
            _appUiService.SetWindowState(IoC.Get<IShellViewModel>(), WindowState.Minimized);
            _appUiService.HideWindow(IoC.Get<IShellViewModel>());
        }

        public bool WindowIsOpen<T>() where T : IScreen
        {
            // Reports the IsActive flag of the instance IoC returns for T, which reflects an open
            // window only if that instance is the one that was shown.
            var screen = IoC.Get<T>();
            return screen.IsActive;
        }

        private void Show<T>(Action<T> beforeShow = null, bool toggle = false)
            where T : IScreen, IViewAware
        {
            // Passing no decision function makes ShowOrDelay execute at once, whatever the status.
            ShowOrDelay(null, beforeShow, null, toggle);
        }

        private void ShowModal<T>(Action<T> beforeShow = null, Action<T> afterShow = null, bool toggle = false)
            where T : IScreen, IViewAware
        {
            // Same as Show but opens through ShowDialog, with no status check.
            ShowOrDelay(null, beforeShow, afterShow, toggle, true);
        }

        private void ShowOrDelay<T>(
            Func<ApplicationStatus, Preferences, DelayAction> canShow,
            Action<T> beforeShow,
            Action<T> afterShow = null,
            bool toggle = false,
            bool modal = false)
            where T : IScreen, IViewAware
        {
            // A null canShow counts as Execute; status comes from GetStatus, so a null state is
            // judged as Unknown, and preferences may still be null here.
            var action = canShow?.Invoke(GetStatus(_context.CurrentState), _prefsService.Preferences) ?? DelayAction.Execute;

            T screen = default(T);
            // Modal screens go through ShowDialog and others through ShowWindow; the choice is
            // fixed here and used by both the immediate and the delayed path.
            Action<T> openAction = modal
                                 ? (Action<T>)(s => _windowManager.ShowDialog(s))
                                 : (Action<T>)(s => _windowManager.ShowWindow(s));

            switch (action)
            {
                case DelayAction.Execute:
                    screen = IoC.Get<T>();
                    if (screen.IsActive)
                    {
                        ShowOrDelayWhenIsAlreadyActive(screen, beforeShow, afterShow, toggle);
                    }
                    else
                    {
                        beforeShow?.Invoke(screen);
                        openAction(screen);
                        afterShow?.Invoke(screen);
                    }
                    break;

                case DelayAction.Delay:
                    // Delay evaluates the same canShow again on later changes; the screen is
                    // resolved only when the delayed action runs, so its IsActive check reflects
                    // that moment.
                    Delay(canShow, () =>
                    {
                        screen = IoC.Get<T>();
                        if (screen.IsActive)
                        {
                            ShowOrDelayWhenIsAlreadyActive(screen, beforeShow, afterShow, toggle);
                        }
                        else
                        {
                            beforeShow?.Invoke(screen);
                            openAction(screen);
                            afterShow?.Invoke(screen);
                        }
                    });
                    break;

                case DelayAction.Cancel:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ShowOrDelayWhenIsAlreadyActive<T>(T screen, Action<T> beforeShow, Action<T> afterShow = null, bool toggle = false)
            where T : IScreen, IViewAware
        {
            // A minimized window is only restored: beforeShow and afterShow are skipped and toggle
            // is ignored. Otherwise toggle closes the window, and without toggle the hooks run
            // around activation.
            if (_appUiService.GetWindowState(screen) == WindowState.Minimized)
            {
                _appUiService.SetWindowState(screen, WindowState.Normal);
            }
            else
            {
                if (!toggle)
                {
                    beforeShow?.Invoke(screen);
                    _appUiService.ActivateWindow(screen);
                    afterShow?.Invoke(screen);
                }
                else
                {
                    screen.TryClose();
                }
            }
        }

        /// <summary>
        /// Nothing is evaluated until both status and preferences have produced a value; after
        /// that, condition runs on every change of either. The first Cancel ends the wait without
        /// running action, and Delay results are skipped. The first Execute runs action once on the
        /// UI thread, and the subscription then completes.
        /// </summary>
        private void Delay(Func<ApplicationStatus, Preferences, DelayAction> condition, Action action)
        {
            Observable
                .CombineLatest(
                    _context.ObserveProperty(c => c.CurrentState).Select(GetStatus),
                    _prefsService.ObserveProperty(x => x.Preferences),
                    (status, prefs) => new { status, prefs })
                .Select(x => condition(x.status, x.prefs))
                .TakeWhile(r => r != DelayAction.Cancel)
                .Where(r => r == DelayAction.Execute)
                .Take(1)
                .Subscribe(
                    async _ =>
                    {
                        await Execute.OnUIThreadAsync(async () => action());
                    });
        }

        /// <summary>
        /// A null state means the status is not known yet and is treated as Unknown, which the
        /// delay conditions use to keep waiting.
        /// </summary>
        private ApplicationStatus GetStatus(IState<ApplicationStatus, StatusParams> state)
        {
            if (state == null)
            {
                return ApplicationStatus.Unknown;
            }

            return state.Status;
        }
    }
}
