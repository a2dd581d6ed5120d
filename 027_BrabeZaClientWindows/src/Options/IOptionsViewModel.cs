using System;
using System.Threading.Tasks;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Options.Advanced;
using BrabeZa.Client.Windows.Options.Protocol;
using BrabeZa.Client.Windows.Options.Browser;
using BrabeZa.Client.Windows.Options.General;
using BrabeZa.Client.Windows.Options.Account;
using BrabeZa.Client.Windows.Options.Shortcut;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Options.AdvancedProtection;
using BrabeZa.Client.Windows.X3.Bumps;

namespace BrabeZa.Client.Windows.Options
{
    /// <summary>
    /// Defines the options window's view model as a view-aware Caliburn.Micro screen that also
    /// detects the active window. It composes one child view model for each options area plus a
    /// retention bump. IsBusy and BusyMsg expose progress. SaveOptions runs asynchronously, while
    /// CancelOptions and OnClose are synchronous.
    /// </summary>
    public interface IOptionsViewModel : IScreen, IViewAware, IDetectActiveWindow
    {
        IAccountViewModel AccountOptions { get; }

        IAdvancedOptionsViewModel AdvancedOptions { get; }
        IAdvancedProtectionOptionsViewModel AdvancedProtectionOptions { get; }
        IProtocolOptionsViewModel ProtocolOptions { get; }
        IGeneralOptionsViewModel GeneralOptions { get; }

        IBrowserOptionsViewModel BrowserOptions { get; }
        IShortcutOptionsViewModel ShortcutOptions { get; }
        ILightwayTurboRetentionBumpViewModel LightwayTurboRetentionBump { get; }
        /// <summary>
        /// A plain int index, so its meaning depends on the order of the tabs in the view.
        /// </summary>
        int SelectedTabIndex { get; set; }

        bool IsBusy { get; }
        string BusyMsg { get; }
        bool HasThreatManagerFeature { get; }
        Task SaveOptions();
        void CancelOptions();
        void OnClose(EventArgs args);
    }
}
