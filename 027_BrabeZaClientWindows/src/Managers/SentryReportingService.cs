/*
 * Sends errors and named info-level events to Sentry through SharpRaven, but only when the DSN is
 * non-empty and the EnableSoldavel preference is true. Each report first gets a per-user id stored
 * in the current user's registry, then builds a new RavenClient tagged with the app version and OS
 * architecture and captures the event. The nested factories clear the username, IP address, server
 * name and device name from each packet, so the registry id is the only user identifier sent.
 * Failures are swallowed, breaking into an attached debugger instead of throwing to callers.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Utils;
using Microsoft.Win32;
using SharpRaven;
using SharpRaven.Data;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.Managers
{
    public class SentryReportingService : IReportingService
    {
        private readonly IPreferencesService _prefsService;
        private const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.io/YOUR_SENTRY_PROJECT_ID";

        public SentryReportingService(IPreferencesService prefsService)
        {
            _prefsService = prefsService ?? throw new ArgumentNullException(nameof(prefsService));
        }

        public async Task ReportErrorAsync(Exception error)
        {
            await ReportAsync(new SentryEvent(error));
        }

        public async Task ReportEventAsync(string eventName)
        {
            await ReportAsync(new SentryEvent(new SentryMessage(eventName)) { Level = ErrorLevel.Info });
        }

        private async Task ReportAsync(SentryEvent sentryEvent)
        {
            // A null Preferences object, or a null or false flag, counts as disabled.
            if (string.IsNullOrEmpty(SentryDsn) || _prefsService.Preferences?.EnableSoldavel != true)
            {
                return;
            }

            try
            {
                var userId = await TryCreateUserId();

                // Null means the registry lookup failed and that failure was already reported, so
                // the original event is dropped.
                if (userId == null)
                {
                    return;
                }

                var client = CreateRavenClient(userId);

                client.Capture(sentryEvent);
            }
            catch
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        private async Task<string> TryCreateUserId()
        {
            try
            {
                return GetOrCreateUserId();
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                // No stored id is available here, so a throwaway random id is used just to report
                // the registry failure.
                await CreateRavenClient(Guid.NewGuid().ToString()).CaptureAsync(new SentryEvent(ex));

                return null;
            }
        }

        private RavenClient CreateRavenClient(string userId)
        {
            // A new client is built on every report, so no client state is kept between calls.
            return new RavenClient(SentryDsn, new CustomJsonPacketFactory(), null, new CustomSentryUserFactory(userId))
            {
                Release = MiscUtils.GetAppVersion(),
                Tags =
                {
                    { "os.architecture", Environment.Is64BitOperatingSystem ? "amd64" : "x86" },
                }
            };
        }

        private string GetOrCreateUserId()
        {
            const string valueName = "UserId";

            // Opens the key writable because a missing id is written back; the key is created on
            // first use.
            var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\BrabeZa", true) ??
                      Registry.CurrentUser.CreateSubKey(@"SOFTWARE\BrabeZa") ??
                      throw new Exception("Cannot create CurrentUser BrabeZa registry subkey");

            // A value that is missing or not a string gets a new GUID that is saved, so later
            // calls return that same id.
            return key.GetValue(valueName) as string ?? CreateUserId(key);

            string CreateUserId(RegistryKey k)
            {
                var userId = Guid.NewGuid().ToString();

                k.SetValue(valueName, userId);

                return userId;
            }
        }

        private class CustomSentryUserFactory : SentryUserFactory
        {
            private readonly string _userId;

            public CustomSentryUserFactory(string userId)
            {
                _userId = userId;
            }

            protected override SentryUser OnCreate(SentryUser user)
            {
                user.Username = null;
                user.Id = _userId;
                user.IpAddress = null;

                return user;
            }
        }

        private class CustomJsonPacketFactory : JsonPacketFactory
        {
            protected override JsonPacket OnCreate(JsonPacket jsonPacket)
            {
                // Don't report machine name.
                jsonPacket.ServerName = null;
                jsonPacket.Contexts.Device.Name = null;

                return jsonPacket;
            }
        }
    }
}
