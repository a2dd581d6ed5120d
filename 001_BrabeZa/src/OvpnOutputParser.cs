/*
 * Turns chunks of OpenVPN console output into typed connection events. ParseOutputData splits a
 * chunk into lines and passes each line to IdentifyEvent, which tests it against fixed markers and
 * one regex in a set order and returns an OvpnEventArgs or null. Each non-null result is raised
 * through EventReceived. The assigned address and the DNS list are cut out of their lines as
 * payloads, and the TEST ROUTES branch reads and resets the shared unit-test mode in AppUtils.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BrabeZa
{
    public class OvpnOutputParser
    {
        private const string VpnConnectionEstablished = "Initialization Sequence Completed";
        private const string VpnConnectionClosed = "route.exe DELETE";
        private const string AssignedIpPattern = "Notified TAP-Win32 driver to set a DHCP IP/netmask of";
        private const string GetUsername = "Enter Auth Username:";
        private const string GetPassword = "Enter Auth Password:";
        private const string AuthFailed = "AUTH: Received AUTH_FAILED";
        private const string NoTapAdapter = "There are no TAP-Win32 adapters on this system";
        private const string ConnectReset = "Connection reset, restarting";
        private const string InvalidTapDriverVersion = "This version of OpenVPN requires a TAP-Win32 driver that is at least version";
        private const string TapAadaptersInUse = "All TAP-Win32 adapters on this system are currently in use";
        private const string AttemptingToEstablishTcpConnection = "Attempting to establish TCP connection with";
        private const string TcpConnectionEstablished = "TCP connection established";
        private const string TestRoutes = "TEST ROUTES: ";
        private const string TestRoutesFails = "0/0";
        private const string PushReply = "PUSH_REPLY";

        public event EventHandler<OvpnEventArgs> EventReceived;
        private readonly Regex _connectFailedPattern = new Regex(@".+TCP: connect to \d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}:\d{1,5} failed.+");

        public void ParseOutputData(string data)
        {
            // With no subscriber the chunk is dropped, not kept. Calls share no state, so a marker
            // split across two chunks is never matched.
            if ((data == null) || (EventReceived == null))
            {
                return;
            }

            string[] lines = data.Split('\n');
            foreach (string line in lines)
            {
                OvpnEventArgs eventArgs = IdentifyEvent(line);

                if (eventArgs != null)
                {
                    EventReceived(this, eventArgs);
                    // A final event ends the call, so later lines in the same chunk raise nothing.
                    if (eventArgs.LastEvent)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The first matching branch wins, so a line holding two markers yields only the one tested
        /// earlier in this chain; unmatched lines give null.
        /// </summary>
        private OvpnEventArgs IdentifyEvent(string line)
        {
            OvpnEventArgs eventArgs = null;

            if (line.Contains(VpnConnectionEstablished))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.Connected);
            }
            else if (line.Contains(VpnConnectionClosed))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.Disconnected, true);
            }
            else if (line.Contains(AssignedIpPattern))
            {
                int s = line.IndexOf(" of", StringComparison.Ordinal) + 4;
                int e = line.IndexOf('/', s) - s;
                string address = line.Substring(s, e);

                eventArgs = new OvpnEventArgs(EOvpnEventType.AddressAssigned, address);
            }
            else if (line.Contains(GetUsername))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.GetUsername);
            }
            else if (line.Contains(GetPassword))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.GetPassword);
            }
            else if (line.Contains(AuthFailed))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.AuthFailed, true);
            }
            else if (line.Contains(NoTapAdapter))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.NoTapDriver, true);
            }
            else if (_connectFailedPattern.IsMatch(line))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.ConnectFailed, true);
            }
            else if (line.Contains(ConnectReset))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.ConnectionReset, true);
            }
            else if (line.Contains(InvalidTapDriverVersion))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.InvalidTapDriverVersion, true);
            }
            else if (line.Contains(TapAadaptersInUse))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.TapDeviceInUse, true);
            }
            else if (line.Contains(AttemptingToEstablishTcpConnection))
            {
                // Progress markers are built with false, unlike the failure markers above.
                eventArgs = new OvpnEventArgs(EOvpnEventType.EstablishingTcpConnection, false);
            }
            else if (line.Contains(TcpConnectionEstablished))
            {
                eventArgs = new OvpnEventArgs(EOvpnEventType.TcpConnectionEstablished, false);
            }
            else if (line.Contains(TestRoutes))
            {
                // Takes the text after "TEST ROUTES: ". A value starting with "0/0" gives a
                // TestRoutesFails event; any other value gives no event.
                string testRoutes = line.Substring(line.IndexOf(TestRoutes, StringComparison.Ordinal) + TestRoutes.Length);
                if (testRoutes.StartsWith(TestRoutesFails))
                {
                    eventArgs = new OvpnEventArgs(EOvpnEventType.TestRoutesFails, true);
                }
                else if (AppUtils.GetUnitsTestMode() == EUnitsTestMode.TestRoutesFails)
                {
                    AppUtils.SetUnitsTestMode(EUnitsTestMode.None);
                    eventArgs = new OvpnEventArgs(EOvpnEventType.TestRoutesFails, true);
                }
            }
            else if (line.Contains(PushReply))
            {
                string[] replies = line.Split('\'');
                string[] options = replies[1].Split(',');
                var dnsList = options.Where(s => s.StartsWith("dhcp-option DNS"))
                                     .Select(s => s.Substring("dhcp-option DNS".Length + 1));
                eventArgs = new OvpnEventArgs(EOvpnEventType.DnsListObtained, string.Join(",", dnsList.ToArray()));
            }

            return eventArgs;
        }
    }
}
