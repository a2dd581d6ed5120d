/*
 * Sends bootstrapper errors to Sentry through SharpRaven, building a new client for each report.
 * Send does nothing when no DSN is configured. Otherwise it tags the report with the UI language
 * and the current bundle action, and sets the release to the bootstrapper version. Nested
 * factories set the user id from the bundle state service and clear the username, IP address,
 * server name and device name. Windows Installer errors are sent as a synthetic exception that
 * carries only the hex code.
 */
using BrabeZa.Client.Setup.Bootstrapper.Helpers;
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using SharpRaven;
using SharpRaven.Data;
using System;
using System.Diagnostics;
using System.Threading;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Errors
{
    public class ErrorReporting : IErrorReporting
    {
        private readonly IBundleStateService _stateService;

        public ErrorReporting(IBundleStateService stateService)
        {
            _stateService = stateService ?? throw new ArgumentNullException(nameof(stateService));
        }

        public void Send(ErrorData errorData)
        {
            if (string.IsNullOrEmpty(Config.SentryDsn))
            {
                return;
            }

            try
            {
                string DSN = Config.SentryDsn;
                ISentryUserFactory sentryUserFactory = new CustomSentryUserFactory(_stateService.UserId);
                RavenClient client = new RavenClient(DSN, new CustomJsonPacketFactory(), null, sentryUserFactory)
                {
                    Release = Helper.GetVersion().ToString(),
                };

                client.Tags.Add("language", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
                // A null Action is reported as "Unknown" instead of failing on ToString.
                client.Tags.Add("action", _stateService.Action?.ToString() ?? "Unknown");

                if (errorData.Type == ErrorType.WindowsInstaller)
                {
                    // The code is used in hex both as this tag and as the exception message, so a
                    // code of 255 appears as 0xFF.
                    client.Tags.Add("error_code", $"0x{errorData.Code:X}");
                    client.Capture(new SentryEvent(new InstallerException(errorData.Code)));
                }
                else
                {
                    client.Capture(new SentryEvent(errorData.Error));
                }
            }
            catch
            {
                // Every exception from building or sending the report is swallowed and Send
                // returns normally; when a debugger is attached, it breaks here first.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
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
                jsonPacket.ServerName = null;
                jsonPacket.Contexts.Device.Name = null;

                return jsonPacket;
            }
        }

        private class InstallerException : Exception
        {
            public InstallerException(int code)
                : base($"0x{code:X}")
            {
            }
        }
    }
}
