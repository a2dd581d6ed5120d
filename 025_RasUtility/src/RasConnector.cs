/*
 * Dials a single VPN connection through DotRas, using a phonebook entry with a fixed name, and
 * reports progress, state changes and errors as events. ConnectAsync rebuilds that entry (hanging
 * up and deleting any existing one), configures the shared RasDialer and starts an asynchronous
 * dial. The dialer's StateChanged feeds percentages and AdapterId, and DialCompleted stores the
 * live connection, marks it Connected and, when split tunnelling is enabled, adds two persistent
 * routes through the assigned VPN address. The watcher, given the dial handle on success, reports
 * the drop, which removes those routes and the entry. Disconnect cancels a pending dial and hangs
 * up the stored connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using DotRas;
using BrabeZa.Utils;
using Process = System.Diagnostics.Process;
using Common.Logging;
using RasUtility.Annotations;
using Action = System.Action;

namespace RasUtility
{
    public class RasConnector : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// 120 * 1000 = 120000 ms. It is used when the caller gives no timeout or passes 0.
        /// </summary>
        private const int DefaultTimeout = 120 * 1000;  // 2 minutes
        private const string PhoneBookEntryName = "BrabeZa";

        /// <summary>
        /// Both arrays are indexed by (int)protocol, so position i in each must describe the same
        /// protocol, and Protocol's numeric values must line up with these positions.
        /// </summary>
        readonly string[] _deviceNames = { "(L2TP)", "(PPTP)", "(SSTP)", "(IKEV2)" };
        readonly RasVpnStrategy[] _strategies = { RasVpnStrategy.L2tpOnly, RasVpnStrategy.PptpOnly, RasVpnStrategy.SstpOnly, RasVpnStrategy.IkeV2Only };

        /// <summary>
        /// Replaced on each ConnectAsync, with the previous instance disposed first. It is also
        /// used by the Disconnected handler to delete the entry.
        /// </summary>
        private RasPhoneBook _phoneBook;
        private readonly RasDialer _rasDialer;
        private readonly RasConnectionWatcher _rasConnectionWatcher;
        /// <summary>
        /// Set only after a successful dial, and cleared by Disconnect after hanging up.
        /// </summary>
        private RasConnection _rasConnection;
        private VpnState _connectionState;
        /// <summary>
        /// Percentage for each dialer state. States missing from this table raise no progress
        /// event.
        /// </summary>
        private readonly Dictionary<RasConnectionState, int> _connectionStateProgress;

        /// <summary>
        /// Fixed at construction. It decides both the entry's default-gateway option and whether
        /// DialCompleted adds routes.
        /// </summary>
        private bool _isSplitTunnelingEnabled;
        // The VPN address the split routes were added through; they are removed on disconnect.
        private string _splitRouteGateway;

        private string _adapterId;
        /// <summary>
        /// Holds the entry name chosen by InitPhonebookEntry until the dialer reports Connected.
        /// Only then is it copied into AdapterId, so AdapterId changes only once a link exists.
        /// </summary>
        private string _futureAdapterId;

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each event starts with a no-op handler, so raising it never needs a subscriber.
        /// IdentifyConnectingStep relies on this and raises without a check.
        /// </summary>
        public event EventHandler<ErrorMessageEventArgs> ErrorOccurs = (_, __) => { };
        public event EventHandler<ConnectionProgressChangedEventArgs> ConnectionProgressChanged = (_, __) => { };
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged = (_, __) => { };

        public RasConnector()
        {
            _connectionState = VpnState.Disconnected;
            _connectionStateProgress = new Dictionary<RasConnectionState, int>
            {
                {RasConnectionState.OpenPort, 5},
                {RasConnectionState.PortOpened, 10},
                {RasConnectionState.ConnectDevice, 15},
                {RasConnectionState.DeviceConnected, 20},
                {RasConnectionState.AllDevicesConnected, 25},
                {RasConnectionState.Authenticate, 40},
                {RasConnectionState.AuthNotify, 50},
                {RasConnectionState.Projected, 80},
                {RasConnectionState.Authenticated, 90},
                {RasConnectionState.Connected, 100}
            };

            // Only the exact value "1" enables split tunnelling. Values such as "true" or " 1"
            // leave it off.
            string splitTunnelEnabledOverride = Environment.GetEnvironmentVariable("BELVINEX_SPLITTUNNEL_ENABLED");
            if (!string.IsNullOrWhiteSpace(splitTunnelEnabledOverride) &&
                splitTunnelEnabledOverride == "1")
            {
                _isSplitTunnelingEnabled = true;
            }

            // The dialer starts without credentials or options. InitRasDialer fills in the entry,
            // phonebook path, credentials and timeout before each dial.
            _rasDialer = new RasDialer
            {
                Credentials = null,
                EapOptions = new RasEapOptions(false, false, false),
                Options = new RasDialOptions(false, false, false, false,
                    false, false, false, false,
                    false, false, false)
            };
            _rasDialer.StateChanged += RasDialer_StateChanged;
            _rasDialer.DialCompleted += RasDialer_DialCompleted;
            _rasDialer.Error += RasDialer_Error;

            // Handle stays null until DialCompleted hands over the handle of a successful dial,
            // which ties the watcher to that connection.
            _rasConnectionWatcher = new RasConnectionWatcher
            {
                EnableRaisingEvents = true,
                Handle = null
            };
            _rasConnectionWatcher.Connected += RasConnectionWatcher_Connected;
            _rasConnectionWatcher.Disconnected += RasConnectionWatcher_Disconnected;
            _rasConnectionWatcher.Error += RasConnectionWatcher_Error;
        }

        public VpnState ConnectionState
        {
            get { return _connectionState; }
            // Writing the current value does nothing. For example, after DialCompleted sets
            // Connected, the watcher's later Connected write raises no second event.
            set
            {
                if (_connectionState == value) return;
                _connectionState = value;
                if (ConnectionStateChanged != null)
                {
                    ConnectionStateChanged(this, new ConnectionStateChangedEventArgs(_connectionState));
                }

                OnPropertyChanged("ConnectionState");
            }
        }

        /// <summary>
        /// Setup must run in this order: the entry has to exist before InitRasDialer points the
        /// dialer at it and DialAsync starts. The method returns once the dial has started, and the
        /// outcome arrives later in DialCompleted. Any exception here is logged and turned into an
        /// ErrorOccurs message.
        /// </summary>
        public void ConnectAsync(Protocol protocol, string address, string userName, string password, string presharedSecret, int timeout = DefaultTimeout)
        {
            try
            {
                InitPhonebookEntry(protocol, address, presharedSecret);
                InitRasDialer(userName, password, timeout);

                // Set before DialAsync, so Connecting is published before any dialer callback can
                // move the state on.
                ConnectionState = VpnState.Connecting;
                RasHandle handle = _rasDialer.DialAsync();
                Log.Debug(h => h("ConnectAsync: Connector={0}", this.ToJsonDump()));
                Log.Debug(h => h("ConnectAsync: handle={0}", handle.ToJsonDump()));
            }
            catch (Exception e)
            {
                Log.Error(h => h("ConnectAsync: "), e);
                if (ErrorOccurs != null)
                    ErrorOccurs(this, new ErrorMessageEventArgs($"Error while trying to connect to VPN server. {e}"));
            }
        }

        public void Disconnect()
        {
            // Cancelling first stops a dial still in progress. Its DialCompleted then reports the
            // cancellation and sets Disconnected. Here the state only becomes Disconnecting; for a
            // live link, Disconnected comes from the watcher.
            _rasDialer.DialAsyncCancel();
            ConnectionState = VpnState.Disconnecting;

            if (_rasConnection != null)
            {
                // The status lookup sits inside the log callback, so it is only paid for when
                // debug output is on.
                Log.Debug(h =>
                    {
                        var st = _rasConnection.GetConnectionStatus();
                        // ReSharper disable once AccessToModifiedClosure
                        h("Disconnect: Hanging up connection ({1} which is in {0})",
                            _rasConnection.PhoneBookPath,
                            st != null ? st.ConnectionState.ToString() : "<null>");
                    });
                _rasConnection.HangUp(0);
                _rasConnection = null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
// ReSharper disable ExplicitCallerInfoArgument
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

// ReSharper restore ExplicitCallerInfoArgument

        public string AdapterId
        {
            get { return _adapterId; }
            set
            {
                if (value == _adapterId) return;
                _adapterId = value;
                OnPropertyChanged();
            }
        }

        public void AddRoute(string ip1, string ip2)
        {
            var p = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    FileName = "route",
                    Arguments = $"-p add {ip1} mask 128.0.0.0 {ip2}",
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = Encoding.ASCII
                }
            };
            p.Start();
            // Waited for, so a disconnect soon after cannot remove the routes before they exist.
            p.WaitForExit();
        }

        /// <summary>
        /// Deletes the route that AddRoute created for the same network, mask and gateway, and
        /// waits for the command to finish.
        /// </summary>
        public void RemoveRoute(string ip1, string ip2)
        {
            var p = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    FileName = "route",
                    Arguments = $"delete {ip1} mask 128.0.0.0 {ip2}",
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = Encoding.ASCII
                }
            };
            p.Start();
            p.WaitForExit();
        }

        /// <summary>
        /// Opens a new phonebook and makes sure it holds a usable entry under the fixed name. An
        /// existing entry first has any active connection on it hung up and is then deleted. If
        /// deletion throws, that entry is reused instead. Otherwise a new entry is created for the
        /// protocol's device and strategy. The method ends by recording the entry name for
        /// AdapterId.
        /// </summary>
        private void InitPhonebookEntry(Protocol protocol, string address, string presharedSecret)
        {
            RasEntry entry = null;

            Log.Debug(h => h("InitPhonebookEntry: >"));

            if (_phoneBook != null)
                _phoneBook.Dispose();
            _phoneBook = new RasPhoneBook();
            _phoneBook.Open();
            if (_phoneBook.Entries.Contains(PhoneBookEntryName))
            {
                Log.Debug(h => h("InitPhonebookEntry: Found phonebook entry {0}, will try to delete it", PhoneBookEntryName));
                RasConnection conn = RasConnection.GetActiveConnectionByName(PhoneBookEntryName, _phoneBook.Path);
                if (conn != null)
                {
                    var status = conn.GetConnectionStatus();
                    Log.Debug(h => h("InitPhonebookEntry: Found connection on entry {0} in status={2} ({3} {4} SessionId={1}); trying to hang up",
                        PhoneBookEntryName, conn.SessionId,
                        status.ConnectionState, status.ErrorCode, status.ErrorMessage));
                    conn.HangUp();
                }
                try
                {
                    _phoneBook.Entries.Remove(PhoneBookEntryName);
                }
                catch (Exception ex)
                {
                    Log.Warn(h => h("InitPhonebookEntry: Failed to delete the phonebook entry. Will try to reuse the existing instead"), ex);

                    Log.Debug(h => h("InitPhonebookEntry: Connections: \n{0}", RasConnection.GetActiveConnections().ToJsonDump()));
                    entry = _phoneBook.Entries.FirstOrDefault(e => e.Name == PhoneBookEntryName);
                    if (entry != null)
                    {
                        entry.PhoneNumber = address;
                        // A reused entry gets only a new address and strategy. Its device, gateway
                        // option and preshared key stay as they were.
                        entry.VpnStrategy = _strategies[(int)protocol];
                    }
                }
            }
            if (entry == null)
            {
                Log.Debug(h => h("InitPhonebookEntry: Creating a phonebook entry {0}", PhoneBookEntryName));

                // The device is looked up by the bracketed protocol tag at the protocol's index,
                // for example "(SSTP)" for index 2.
                var rasDevice = RasDevice.GetDeviceByName(_deviceNames[(int)protocol], RasDeviceType.Vpn, false);
                
                entry = RasEntry.CreateVpnEntry(PhoneBookEntryName, address, _strategies[(int)protocol], rasDevice, false);
                entry.Options.UsePreSharedKey = true;
                // With split tunnelling on, the entry does not make the VPN the default gateway,
                // and DialCompleted adds its own two /1 routes instead.
                entry.Options.RemoteDefaultGateway = !_isSplitTunnelingEnabled;
                _phoneBook.Entries.Add(entry);
                // Called after Add, once the entry belongs to the phonebook.
                entry.UpdateCredentials(RasPreSharedKey.Client, presharedSecret);
            }
            Log.Debug(h => h("InitPhonebookEntry: Using a phonebook entry: {0}", entry.ToJsonDump()));

            _futureAdapterId = entry.Name;
        }

        private void InitRasDialer(string userName, string password, int timeout)
        {
            Log.Debug(h => h("InitRasDialer: >"));

            _rasDialer.EntryName = PhoneBookEntryName;
            _rasDialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
            _rasDialer.Credentials = new NetworkCredential(userName, password);
            // A timeout of 0 becomes 120000 ms. Other values, including -1 or 30000, are used as
            // given.
            _rasDialer.Timeout = timeout == 0 ? DefaultTimeout : timeout;
        }

        private void IdentifyConnectingStep(RasConnectionState state)
        {
            int percents;
            // For example, Authenticate raises progress 40, while a state not listed in the table
            // raises nothing.
            if (_connectionStateProgress.TryGetValue(state, out percents))
                ConnectionProgressChanged(this, new ConnectionProgressChangedEventArgs(state, percents));
        }

        /// <summary>
        /// On success it hands the handle to the watcher, stores the connection, marks the state
        /// Connected and adds any split routes. Each failure branch (cancelled, timed out, other
        /// error) raises ErrorOccurs before setting Disconnected, so Program sees the error message
        /// before the state line.
        /// </summary>
        private void RasDialer_DialCompleted(object sender, DialCompletedEventArgs e)
        {
            Log.Debug(h => h("RasDialer_DialCompleted: {0}", e.ToJsonDump()), e.Error);

            if (e.Connected)
            {
                _rasConnectionWatcher.Handle = e.Handle;
                _rasConnection = RasConnection.GetActiveConnectionByHandle(e.Handle);
                Log.Debug(h => h("RasDialer_DialCompleted: RasDialer: {0}", _rasDialer.ToJsonDump()));

                ConnectionState = VpnState.Connected;

                // The "as" cast yields null when there is no IP projection, and then no routes are
                // added.
                var info = _rasConnection.GetProjectionInfo(RasProjectionType.IP) as RasIPInfo;
                if (info != null)
                {
                    if (_isSplitTunnelingEnabled)
                    {
                        // Stored before the routes are added, so the Disconnected handler removes
                        // routes through the same gateway.
                        _splitRouteGateway = info.IPAddress.ToString();
                        AddRoute("0.0.0.0", _splitRouteGateway);
                        AddRoute("128.0.0.0", _splitRouteGateway);
                    }
                }
            }
            else
            {
                if (e.Cancelled)
                {
                    if (ErrorOccurs != null)
                        ErrorOccurs(this, new ErrorMessageEventArgs("VPN connection canceled"));
                    ConnectionState = VpnState.Disconnected;
                    return;
                }

                if (e.TimedOut)
                {
                    if (ErrorOccurs != null)
                        ErrorOccurs(this, new ErrorMessageEventArgs("VPN connection timed out"));
                    ConnectionState = VpnState.Disconnected;
                    return;
                }

                if (ErrorOccurs != null)
                {
                    ErrorOccurs(this, new ErrorMessageEventArgs(
                        $"Error while VPN connection is established: {e.Error.GetFullMessage()}" ));
                }

                ConnectionState = VpnState.Disconnected;
            }
        }

        private void RasDialer_StateChanged(object sender, StateChangedEventArgs e)
        {
            Log.Debug(h => h("RasDialer_StateChanged: State {0} signalled on thread {1}", e.State, Thread.CurrentThread.ManagedThreadId));
            Log.Debug(h => h("RasDialer_StateChanged: StateChangedEventArgs: {0}", e.ToJsonDump()));

            // AdapterId is set before the 100 percent progress event for Connected is raised.
            if (e.State == RasConnectionState.Connected)
                AdapterId = _futureAdapterId;

            IdentifyConnectingStep(e.State);
        }

        /// <summary>
        /// Reports the dialer's exception to subscribers, then logs it.
        /// </summary>
        private void RasDialer_Error(object sender, ErrorEventArgs e)
        {
            if (ErrorOccurs != null)
                ErrorOccurs(this, new ErrorMessageEventArgs($"Dialer error: {e.GetException().GetFullMessage()}"));
            Log.Error(e);
        }

        /// <summary>
        /// The setter's equality check turns this into a no-op when DialCompleted has already set
        /// Connected.
        /// </summary>
        private void RasConnectionWatcher_Connected(object sender, RasConnectionEventArgs e)
        {
            ConnectionState = VpnState.Connected;
        }

        /// <summary>
        /// The split routes and the entry are removed once the link drops. A failed removal is only
        /// logged, and the next connect deletes or reuses the entry.
        /// </summary>
        private void RasConnectionWatcher_Disconnected(object sender, RasConnectionEventArgs e)
        {
            // Routes are removed only if they were added. Clearing the gateway afterwards makes a
            // repeated Disconnected event skip the removal.
            if (_splitRouteGateway != null)
            {
                RemoveRoute("0.0.0.0", _splitRouteGateway);
                RemoveRoute("128.0.0.0", _splitRouteGateway);
                _splitRouteGateway = null;
            }
            ConnectionState = VpnState.Disconnected;
            
            try
            {
                _phoneBook.Entries.Remove(PhoneBookEntryName);
            }
            catch (Exception ex)
            {
                Log.Debug(h => h("RasConnectionWatcher_Disconnected: phonebook entry isn't removed. {0} ", ex.GetFullMessage()));
            }
        }

        private void RasConnectionWatcher_Error(object sender, ErrorEventArgs e)
        {
            if (ErrorOccurs != null)
                ErrorOccurs(this, new ErrorMessageEventArgs($"Watcher error: {e.GetException().GetFullMessage()}"));
        }

        /// <summary>
        /// Disposes the dialer and phonebook and discards any exception they throw. It does not
        /// hang up, so Program calls Disconnect before the using block ends.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_rasDialer != null)
                    _rasDialer.Dispose();
                if (_phoneBook != null)
                    _phoneBook.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
