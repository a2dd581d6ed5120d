namespace BrabeZa.AppService.Implementation.Vpn
{
    /// <summary>
    /// The connection manager's own phase, kept apart from the VPN service's state.
    /// </summary>
    public enum ManagerState
    {
        NotConnected,
        StartingConnection,
        Connected,
        Reconnecting,
        BeginManualDisconnecting,
        BeginAutomatedDisconnecting,
        CancellationResultPending,
        NoConnection,
        ConnectionError,
        ConnectionLimitReached
    }
}
