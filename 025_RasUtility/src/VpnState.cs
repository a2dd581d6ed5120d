namespace RasUtility
{
    /// <summary>
    /// The connector's own view of the link; Program prints each change upper-cased.
    /// </summary>
    public enum VpnState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }
}
