namespace RasUtility
{
    /// <summary>
    /// The order is the index into RasConnector's device-name and strategy tables.
    /// </summary>
    public enum Protocol
    {
        L2tp,
        Pptp,
        Sstp,
        Ikev2
    }
}
