/*
 * Keeps one generated GUID per Windows user in a fixed HKEY_CURRENT_USER subkey, creating and
 * storing it on first use and returning the stored value afterwards. TryCreateUserId wraps this so
 * that a failure yields a fallback value instead of an exception.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace BrabeZa.Client.Windows.Managers.ErrorReporting
{
    public class SentryUserCreator
    {
        public static string TryCreateUserId(string sentryDsn)
        {
            try
            {
                return GetOrCreateUserId();
            }
            catch (Exception)
            {
                // On any failure the code breaks into an attached debugger, if there is one, and
                // then returns Guid.Empty's text.
                if (Debugger.IsAttached) { Debugger.Break(); }
                return Guid.Empty.ToString();
            }
        }

        public static string GetOrCreateUserId()
        {
            const string expressSubKeyName = @"SOFTWARE\BrabeZa";
            const string userIdValueName = "UserId";

            var subkey = Registry.CurrentUser.OpenSubKey(expressSubKeyName, writable: true) ??
                         Registry.CurrentUser.CreateSubKey(expressSubKeyName) ??
                         throw new Exception("Cannot create CurrentUser BrabeZa registry subkey");

            var userId = subkey.GetValue(userIdValueName) as string;
            // If the value is missing, or is stored as a non-string kind, a new GUID is generated
            // and written over it.
            if (userId == null)
            {
                userId = Guid.NewGuid().ToString();
                subkey.SetValue(userIdValueName, userId);
            }

            return userId;
        }
    }
}
