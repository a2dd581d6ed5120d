using System;

namespace BrabeZa.Client.Proteus.Adapter.Transport.Extensions
{
    /// <summary>
    /// The engine DTOs carry times as Unix timestamps in seconds (Subscription.ExpirationTime).
    /// </summary>
    public static class DateTimeExtensions
    {
        public static long ToUnixTimestamp(this DateTime dateTime)
        {
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds();
        }

        public static DateTime ToDateTime(this long unixTimestamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimestamp).UtcDateTime;
        }
    }
}
