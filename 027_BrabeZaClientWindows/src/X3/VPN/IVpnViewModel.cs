/*
 * Declares the main VPN screen, a Caliburn.Micro screen driven by application state through
 * IStateDriven that also handles the request to show logging settings. It exposes each child view
 * model it composes: more menu, connection panel, notifications, subscription errors, shortcuts,
 * ads, setup, logging, bug report and the bumps. It also exposes the current status and a few
 * flags. The partial class decides from these children, for example showing Ads only when it has a
 * message and the shortcuts hint is inactive.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.UIEvents;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.Activation;
using BrabeZa.Client.Windows.X3.Bumps;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN.Hints;
using BrabeZa.Client.Windows.X3.VPN.Locations;
using BrabeZa.Client.Windows.X3.VPN.Notifications;
using BrabeZa.Client.Windows.X3.VPN.Protocols;
using BrabeZa.Client.Windows.X3.VPN.Setup;
using BrabeZa.Client.Windows.X3.VPN.Shortcuts;
using BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors;
using BrabeZa.Client.Windows.X3.VPN.BugReport;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using BrabeZa.Utils.Disposables;
using BrabeZa.Utils.Services.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Caliburn.Micro;
using Common.Logging;

namespace BrabeZa.Client.Windows.X3.VPN
{
    /// <summary>
    /// The members of VpnViewModel, as its callers use them.
    /// </summary>
    public interface IVpnViewModel : IScreen, IStateDriven, IHandle<ShowingSetLoggingHasBeenRequested>
    {
        IMoreMenuViewModel MoreMenu { get; }
        IConnectionStateViewModel ConnectionState { get; }
        INotificationsViewModel Notifications { get; }
        ISubscriptionErrorViewModel SubscriptionError { get; }
        /// <summary>
        /// Shortcuts carries the Hint screen that the ads toggle checks, so an active shortcuts
        /// hint keeps the ad slot empty.
        /// </summary>
        IShortcutsViewModel Shortcuts { get; }
        IAdsViewModel Ads { get; }
        IPostUpgradeSetupViewModel PostUpgradeSetup { get; }
        ISetLoggingViewModel SetLogging { get; }
        IBugReportViewModel BugReport { get; }
        IBugReportHintViewModel BugReportHint { get; }
        ISetupOtherDevicesBumpViewModel SetupOtherDevicesBump { get; }
        ISetPasswordBumpViewModel SetPasswordBump { get; }
        IPasswordManagerBumpViewModel PasswordManagerBump { get; }
        IAdvancedProtectionBumpViewModel AdvancedProtectionBump { get; }
        IDipNotConfiguredBumpViewModel DipNotConfiguredBump { get; }
        bool IsBugReportVisible { get; }
        /// <summary>
        /// CurrentStatus is read-only. The more menu is enabled from CurrentState, which must be
        /// non-null and neither Connecting nor Disconnecting.
        /// </summary>
        ApplicationStatus CurrentStatus { get; }
        bool IsInitialised { get; set; }
        bool IsAllowedToHideHints { get; set; }
        void ChangeCanceledProtocolToAuto();
        void HideHints();
        System.Threading.Tasks.Task HandleAsync(ShowingSetLoggingHasBeenRequested message,System.Threading.CancellationToken cancellationToken);
    }
}
