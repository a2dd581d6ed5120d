using System;
using System.Linq;
using Common.Logging;
using Sentry;

namespace BrabeZa.Utils
{
    /// <summary>
    /// One-shot error report for the small helper programs: the exception is logged and sent to
    /// the Sentry project of the given DSN. A DSN that names no project (the placeholders, whose
    /// project id is not a number) only logs.
    /// </summary>
    public static class ErrorReporting
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ErrorReporting));

        public static void Report(Exception ex, string dns = null)
        {
            Log.Error("Reporting error", ex);
            if (!IsProjectDsn(dns))
            {
                return;
            }

            try
            {
                using (var client = new SentryClient(new SentryOptions { Dsn = dns }))
                {
                    client.CaptureException(ex);
                    client.FlushAsync(TimeSpan.FromSeconds(10)).Wait();
                }
            }
            catch (Exception reportError)
            {
                Log.Warn("Error report not sent: " + reportError.Message);
            }
        }

        /// <summary>
        /// A Sentry DSN reads https://&lt;key&gt;@&lt;host&gt;/&lt;numeric project id&gt;.
        /// </summary>
        private static bool IsProjectDsn(string dsn)
        {
            return Uri.TryCreate(dsn, UriKind.Absolute, out var uri)
                && !string.IsNullOrEmpty(uri.UserInfo)
                && long.TryParse(uri.AbsolutePath.Trim('/').Split('/').Last(), out _);
        }
    }
}
