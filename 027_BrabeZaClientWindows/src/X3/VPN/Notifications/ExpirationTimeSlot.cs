/*
 * Expiration time slots with implicit numbering, so Days is 0 and Undefined is 3.
 */
namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public enum ExpirationTimeSlot
    {
        Days,
        Hours,
        Hour,
        Undefined
    }
}
