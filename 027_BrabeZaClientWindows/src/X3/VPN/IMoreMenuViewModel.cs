/*
 * Declares the more menu as a Caliburn.Micro screen that also handles the event sent when the
 * set-up-other-devices bump's visibility changes. Its members are the state it reads, Can and Is
 * flags the view can bind to, and parameterless void actions that the view calls directly.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.Bumps;
using BrabeZa.Client.Windows.X3.VPN.BugReport;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.X3.VPN
{
    /// <summary>
    /// The members of MoreMenuViewModel, as its callers use them.
    /// </summary>
    public interface IMoreMenuViewModel : IScreen, IHandle<SetupOtherDevicesBumpVisibilityChangedEvent>
    {
        /// <summary>
        /// CurrentStatus is read-only here, while callers can set CurrentState.
        /// </summary>
        ApplicationStatus CurrentStatus { get; }
        IState<ApplicationStatus, StatusParams> CurrentState { get; set; }
        bool SetUpOtherDevicesNewCanBeShown { get; set; }
        bool CanSetUpOtherDevices { get; set; }
        bool CanReferFriend { get; set; }
        bool CanShowSpeedTest { get; }
        bool CanShowDedicatedIp { get; }
        /// <summary>
        /// The four flags from IsIdAlertsEnabled to IsCreditCardScannerEnabled are read-only to
        /// callers, and each has a matching Open method further down.
        /// </summary>
        bool IsIdAlertsEnabled { get; }
        bool IsIdTheftInsuranceEnabled { get; }
        bool IsDataRemovalEnabled { get; }
        bool IsCreditCardScannerEnabled { get; }
        void ShowSpeedTest();
        void ShowHelp();
        void ShowOptions();
        void ShowDedicatedIp();
        void ShowDiagnostics();
        void ShowAbout();
        void ShowSimulator();
        bool IsLiveChatEnabled { get; }
        bool ShouldShowSimulator { get; }
        bool IsBeta { get; }
        void ReferToFriends();
        void SetUpOtherDevices();
        bool CanSelectLocation { get; }
        bool IsSetUpOtherDevicesNew { get; }
        void SelectLocation();
        void OpenSupportWebsite();
        void OpenLiveChat();
        void OpenIpAddressCheckLink();
        void OpenDnsLeakTestLink();
        void OpenWebRtcLeakTest();
        void OpenIdAlerts();
        void OpenIdTheftInsurance();
        void OpenDataRemoval();
        void OpenCreditScanner();
        void SendBetaFeedbackEmail();
        void Quit();
        /// <summary>
        /// This handler is how the bump's visibility change reaches the menu. It takes a
        /// cancellation token, as Caliburn.Micro's IHandle&lt;T&gt; requires.
        /// </summary>
        System.Threading.Tasks.Task HandleAsync(SetupOtherDevicesBumpVisibilityChangedEvent message,System.Threading.CancellationToken cancellationToken);
    }
}
