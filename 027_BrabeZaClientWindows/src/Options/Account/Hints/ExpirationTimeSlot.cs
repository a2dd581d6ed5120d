namespace BrabeZa.Client.Windows.Options.Account.Hints
{
    /// <summary>
    /// The unit an expiry is counted down in on the expiring hints.
    /// </summary>
    public enum ExpirationTimeSlot
    {
        Undefined,
        Days,
        Hours
    }
}
