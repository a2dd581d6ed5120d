using System;

namespace BrabeZa.BrowserHelper.Extensions
{
    /// <summary>
    /// The extension gets times as Unix timestamps in seconds (Subscription.ExpirationTime).
    /// </summary>
    public static class DateTimeExtensions
    {
        public static long ToUnixTimestamp(this DateTime dateTime)
        {
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds();
        }
    }
}
