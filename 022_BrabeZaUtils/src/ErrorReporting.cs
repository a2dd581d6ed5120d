using System;
using Common.Logging;
using Sentry;

namespace BrabeZa.Utils
{
    /// <summary>
    /// One-shot error report for the small helper programs: the exception is logged and sent to
    /// the Sentry project of the given DSN. A DSN that doesn't parse (the placeholders) only logs.
    /// </summary>
    public static class ErrorReporting
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ErrorReporting));

        public static void Report(Exception ex, string dns = null)
        {
            Log.Error("Reporting error", ex);
            if (string.IsNullOrEmpty(dns))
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
    }
}
