/*
 * Command-line entry point that parses the VPN arguments, starts an asynchronous dial through
 * RasConnector and then blocks on one AutoResetEvent until something asks it to finish. That event
 * is set by a "STOP" line typed on the console, by Ctrl+C, by any connector error or by the
 * connector reporting Disconnected. On waking, Main disconnects if the connector isn't already
 * Disconnected, and leaving the using block disposes it. Progress, states and errors are printed
 * as upper-case status lines, ending with "DISCONNECTED". The static fields hold the parsed
 * arguments and the shared event, so ParseArgs must succeed before any of them is used.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading;
using Common.Logging;
using BrabeZa.Utils;

namespace RasUtility
{
    public class Program
    {
        /// <summary>
        /// Auto-reset, so one Set releases the single WaitOne in Main. Several handlers may Set it,
        /// and extra Sets only leave it signalled.
        /// </summary>
        private static AutoResetEvent _connectSemaphore;
        private static Protocol _protocol;
        private static string _address;
        private static string _username;
        private static string _password;
        private static string _presharedSecret;
        private static int _timeout;
        
        private static ILog Log;
        
        public static void Main(string[] args)
        {
            // Both cultures are fixed so that printed and logged numbers and messages look the
            // same on every machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-GB");
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-GB");
            Log = LogManager.GetCurrentClassLogger();
            string sentryDns = "https://SENTRY_PUBLIC_KEY@sentry.io/SENTRY_PROJECT_ID";

            Log.Debug(h => h("Main: > "));

            // ParseArgs prints its own error. Returning here happens before the try block, so no
            // connector is created and "DISCONNECTED" is not printed.
            if (!ParseArgs(args))
                return;

            // Exceptions from tasks nobody observes, such as the console reader below, are
            // forwarded to the error reporter.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += delegate (object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs eventArgs)
            {
                ErrorReporting.Report(eventArgs.Exception, dns: sentryDns);
            };

            // Created before the Ctrl+C and connector handlers are attached, because each of those
            // handlers calls Set on it.
            _connectSemaphore = new AutoResetEvent(false);
            Console.CancelKeyPress += Console_CancelKeyPress;

            try
            {
                using (var connector = new RasConnector())
                {
                    connector.ConnectionProgressChanged += Connector_ConnectionProgressChanged;
                    connector.ConnectionStateChanged += Connector_ConnectionStateChanged;
                    connector.ErrorOccurs += Connector_ErrorOccurs;
                    // The callback writes AdapterId to the console. RasConnector assigns it the
                    // phonebook entry name once the dialer reports Connected.
                    connector.BindToProperty(c => c.AdapterId, id => { Console.WriteLine("AdapterId={0}", id); }, true);


                    // The password and preshared secret are masked in the log.
                    Log.Debug(h => h("Main: Calling ConnectAsync {0}, {1}, {2}, {3}, {4}, {5}",
                        _protocol, _address, _username, "***", "***", _timeout));
                    // int.MinValue is ParseArgs' marker for "no timeout given", so the overload
                    // with the 120-second default is used. ConnectAsync catches its own setup
                    // errors and reports them through ErrorOccurs, which wakes Main.
                    if (_timeout == int.MinValue)
                        connector.ConnectAsync(_protocol, _address, _username, _password, _presharedSecret);
                    else
                        connector.ConnectAsync(_protocol, _address, _username, _password, _presharedSecret, _timeout);
                    Log.Debug(h => h("Main: ConnectAsync exited"));

                    // Background reader. Each line is trimmed and upper-cased, so "stop" or " Stop
                    // " ends the loop. "?" logs a JSON dump of the connector, and any other input
                    // is ignored.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        bool stop = false;
                        do
                        {
                            string line = Console.ReadLine();
                            // At the end of input the reader quits without setting the event, so
                            // Main keeps waiting for another signal.
                            if (line == null)
                                return;
                            string input = line.Trim().ToUpper();
                            switch (input)
                            {
                                case "STOP":
                                    stop = true;
                                    break;
                                case "?":
                                    Log.Debug(h => h("Main: Connector={0}", connector.ToJsonDump()));
                                    break;
                            }
                        } while (!stop);

                        Log.Debug(h => h("T@Console.ReadLine: Read 'STOP', signalling disconnection"));
                        _connectSemaphore.Set();
                    });

                    // Blocks until the first Set from STOP, Ctrl+C, an error or a Disconnected
                    // state.
                    _connectSemaphore.WaitOne();

                    Log.Debug(h => h("Main: Got signal, requesting disconnection"));
                    // After a failed or cancelled dial the state is already Disconnected and
                    // nothing needs hanging up. Otherwise Disconnect cancels a pending dial and
                    // hangs up a live connection.
                    if (connector.ConnectionState != VpnState.Disconnected)
                    {
                        connector.Disconnect();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from setup, the wait or Disconnect are reported and not rethrown, so
                // the finally block still prints the status line.
                ErrorReporting.Report(e, dns: sentryDns);
            }
            finally
            {
                Console.WriteLine("DISCONNECTED");
            }
        }

        /// <summary>
        /// Positional arguments are protocol, address, user name, password, an optional preshared
        /// secret and an optional timeout in milliseconds. Each failure prints one ERROR line and
        /// returns false. Arguments after the sixth are not read.
        /// </summary>
        private static bool ParseArgs(string[] args)
        {
            if (args.GetLength(0) < 4)
            {
                Console.WriteLine("ERROR: Invalid parameters count, must be 4-6");
                return false;
            }
            // The match ignores case, so "sstp" and "SSTP" both parse.
            if (!Enum.TryParse(args[0], true, out _protocol))
            {
                Console.WriteLine("ERROR: Invalid protocol parameter, must be SSTP, L2TP, PPTP or IKEV2");
                return false;
            }
            // Protocols other than Sstp and Ikev2 need a literal IP address, which is stored in
            // IPAddress's normalised text form. Sstp and Ikev2 take the address text exactly as
            // given, so a host name also works.
            if (_protocol != Protocol.Sstp && _protocol != Protocol.Ikev2)
            {
                IPAddress ipAddress;
                if (!IPAddress.TryParse(args[1], out ipAddress))
                {
                    Console.WriteLine("ERROR: Invalid address parameter, must be valid IP4 address");
                    return false;
                }
                _address = ipAddress.ToString();
            }
            else
            {
                _address = args[1];
            }
            _username = args[2];
            _password = args[3];
            // A missing secret becomes null and is passed through to the phonebook entry's
            // preshared key.
            _presharedSecret = args.Length > 4 ? args[4] : null;
            _timeout = int.MinValue;    //we need unique value means that no value is set. Null is don't applicable for int type.
            if (args.Length > 5 && !int.TryParse(args[5], out _timeout))
            {
                Console.WriteLine("ERROR: Invalid timeout parameter, must be integer");
                return false;
            }
            // Only values of -1 and above are accepted. The int.MinValue marker is excluded from
            // this check, so an explicit argument equal to int.MinValue behaves the same as no
            // timeout.
            if (_timeout > int.MinValue && _timeout < -1)
            {
                Console.WriteLine("ERROR: Invalid timeout parameter, must be greater or equal -1");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every reported error wakes Main, which then disconnects.
        /// </summary>
        private static void Connector_ErrorOccurs(object sender, ErrorMessageEventArgs e)
        {
            Console.WriteLine("ERROR: {0}", e.ErrorMessage);
            _connectSemaphore.Set();
        }

        /// <summary>
        /// Disconnected wakes Main before the state is printed. Every state is printed upper-cased,
        /// for example "CONNECTED".
        /// </summary>
        private static void Connector_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (e.State == VpnState.Disconnected)
                _connectSemaphore.Set();

            Log.Info(h => h("Connector_ConnectionStateChanged: to '{0}'", e.State));
            Console.WriteLine("{0}", e.State.ToString().ToUpper());
        }

        /// <summary>
        /// Prints lines such as "CONNECTING 40 Authenticate".
        /// </summary>
        private static void Connector_ConnectionProgressChanged(object sender, ConnectionProgressChangedEventArgs e)
        {
            Console.WriteLine("CONNECTING {0} {1}", e.Progress, e.State);
        }

        private static void Console_CancelKeyPress(object sender, ConsoleCancelEventArgs e)
        {
            // Cancelling the break keeps the process alive, so Main can disconnect and dispose the
            // connector instead of being terminated.
            e.Cancel = true;
            Log.Info(h => h("Console_CancelKeyPress: {0} pressed, Signalling quit", e.SpecialKey));
            RequestDisconnect();
        }

        /// <summary>
        /// Routes a quit request into the same event that STOP and errors use.
        /// </summary>
        private static void RequestDisconnect()
        {
            Log.Info(h => h("RequestDisconnect: >"));
            _connectSemaphore.Set();
        }
    }
}
