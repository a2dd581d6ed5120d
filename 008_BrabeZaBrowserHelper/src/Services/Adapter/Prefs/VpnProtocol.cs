namespace BrabeZa.BrowserHelper.Services.Adapter.Prefs
{
    /// <summary>
    /// The protocol the extension is shown, one per app service protocol.
    /// </summary>
    public enum VpnProtocol
    {
        Auto,
        LightwayUdp,
        LightwayTcp,
        OpenVpnUdp,
        OpenVpnTcp,
        Ikev2,
        L2Tp,
        UnknownProtocol,
        WireGuard
    }
}
