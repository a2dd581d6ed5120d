using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Caliburn.Micro;
using global::Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Options;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.SpeedTest;
using BrabeZa.Client.Windows.X3;
using BrabeZa.Client.Windows.X3.Simulation;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.SetUpOtherDevices;
using BrabeZa.Client.Windows.X3.VPN;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Setup;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Engine.Services;
using System.Reactive.Linq;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Localization;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// The members of AppWindowManager, as its callers use them.
    /// </summary>
    public interface IAppWindowManager
    {
        void ShowLocationPicker(
            ScreenType? openToScreenType = null,
            Action<ILocationPickerViewModel> onInitialization = null,
            bool toggle = false);
        void ShowSpeedTest();
        void ShowOptions(bool showBrowserTab = false);
        void ShowDedicatedIp();
        void ShowSetupDedicatedIp(string dipSubscriptionId, Action<bool> onSetupCompleted);
        void ShowOptions(int tabIndex);
        void ShowHelp();
        void ShowDiagnostics();
        void ShowAbout();
        void ShowSimulator();
        void ShowSetUpOtherDevices();
        void ShowPaymentFailed();
        void CloseSecondaryWindows();
        void MinimizeAndHide();
        bool WindowIsOpen<T>() where T : IScreen;
    }
}
