/*
 * Protocol options screen that edits Preferences. Through this interface Protocol is read-only and
 * is changed through SetProtocol. Show and can-set flags gate each protocol choice, and the screen
 * also has warning flags, a tunnel list with a selectable tunnel, and turbo-mode banner,
 * learn-more and enable actions. OnLightwayTurboTurnedOff lets subscribers react when that mode is
 * switched off.
 */
using System;
using System.Collections.Generic;

using Caliburn.Micro;

using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Options.Protocol
{
    public interface IProtocolOptionsViewModel : IScreen, IPreferenceEditingViewModel
    {
        VpnProtocol Protocol { get; }
        bool ShowOpenVPN { get; }
        bool CanSetNonLightway { get; }
        bool CanSetLightwayTurbo { get; }
        bool ShowThreatManagerProtocolsWarning { get; }
        bool ShowThreatManagerWarningForWireGuard { get; }

        void SetProtocol(VpnProtocol protocol);
        bool LightwayTurboEnabled { get; }
        bool CanShowLightwayTurbo { get; }
        void LearnMoreLightwayTurbo();
        bool CanShowLightwayTurboBanner { get; }
        void CloseBanner();
        void EnableLightwayTurbo();
        bool HasSplitTunnelSettings { get; }
        bool CanShowTryNow { get; }

        event EventHandler OnLightwayTurboTurnedOff;
        List<TunnelItem> Tunnels { get; }
        TunnelItem SelectedTunnel { get; set; }
        bool TunnelSelectorEnabled { get; }
        bool ShowWireGuard { get; }
        bool CanSetWireGuard { get; }
    }
}
