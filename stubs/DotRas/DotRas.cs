// Stand-in for the DotRas 1.x library (Windows Remote Access Service: phone book, dialer, watcher).
// Only the members BrabeZa (001) and RasUtility (025) call. A dial opens a TCP connection to a
// stand-in "RAS server" at the entry's PhoneNumber (port: environment variable BRABEZA_RAS_PORT,
// default 1723), sends "DIAL <strategy> <user> <password> <psk>" and waits for "OK <ip>" or
// "ERR <code> <message>". The session lives as long as the socket: HangUp closes it, and the
// watcher raises Disconnected when the server closes it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DotRas
{
    public enum RasConnectionState
    {
        OpenPort = 0, PortOpened, ConnectDevice, DeviceConnected, AllDevicesConnected, Authenticate, AuthNotify,
        AuthRetry, AuthCallback, AuthChangePassword, AuthProject, AuthLinkSpeed, AuthAck, ReAuthenticate,
        Authenticated, PrepareForCallback, WaitForModemReset, WaitForCallback, Projected, StartAuthentication,
        CallbackComplete, LogOnNetwork, SubEntryConnected, SubEntryDisconnected, Interactive = 0x1000,
        RetryAuthentication, CallbackSetByCaller, PasswordExpired, InvokeEapUI,
        Connected = 0x2000, Disconnected
    }

    public enum RasVpnStrategy { Default = 0, PptpOnly = 1, PptpFirst = 2, L2tpOnly = 3, L2tpFirst = 4, SstpOnly = 5, SstpFirst = 6, IkeV2Only = 7, IkeV2First = 8 }
    public enum RasPhoneBookType { User, AllUsers, Custom }
    public enum RasDeviceType { Modem, Isdn, X25, Vpn, Pad, Generic, Serial, FrameRelay, Atm, Sonet, SW56, Irda, Parallel, PPPoE }
    public enum RasPreSharedKey { Client = 1, Server = 2, Ddm = 3 }
    public enum RasProjectionType { Amb, Nbf, Ipx, IP, Ccp, Lcp, Slip, IPv6 }

    public sealed class RasHandle
    {
        private static int _next;
        internal readonly int Value = Interlocked.Increment(ref _next);
        internal RasHandle() { }
        public override string ToString() { return "0x" + Value.ToString("x8"); }
    }

    public sealed class RasDevice
    {
        public string Name { get; private set; }
        public RasDeviceType DeviceType { get; private set; }

        private static readonly string[] Names = { "WAN Miniport (L2TP)", "WAN Miniport (PPTP)", "WAN Miniport (SSTP)", "WAN Miniport (IKEv2)" };

        public static RasDevice GetDeviceByName(string name, RasDeviceType deviceType, bool exactMatchOnly)
        {
            string found = Names.FirstOrDefault(n => exactMatchOnly
                ? string.Equals(n, name, StringComparison.OrdinalIgnoreCase)
                : n.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            // Only these four WAN Miniport names exist here, and only RasDeviceType.Vpn finds one,
            // while DotRas searches the devices installed on the machine.
            return found == null || deviceType != RasDeviceType.Vpn ? null : new RasDevice { Name = found, DeviceType = deviceType };
        }
    }

    public sealed class RasEntryOptions
    {
        public bool UsePreSharedKey { get; set; }
        public bool RemoteDefaultGateway { get; set; }
    }

    public sealed class RasEntry
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public RasVpnStrategy VpnStrategy { get; set; }
        public RasDevice Device { get; set; }
        public RasEntryOptions Options { get; private set; }
        public RasPhoneBook Owner { get; internal set; }
        internal string PreSharedKey;

        private RasEntry(string name) { Name = name; Options = new RasEntryOptions(); }

        public static RasEntry CreateVpnEntry(string name, string phoneNumber, RasVpnStrategy strategy, RasDevice device)
        {
            return CreateVpnEntry(name, phoneNumber, strategy, device, true);
        }

        public static RasEntry CreateVpnEntry(string name, string phoneNumber, RasVpnStrategy strategy, RasDevice device, bool useRemoteDefaultGateway)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("name");
            if (string.IsNullOrEmpty(phoneNumber)) throw new ArgumentException("phoneNumber");
            if (device == null) throw new ArgumentNullException("device");
            var entry = new RasEntry(name) { PhoneNumber = phoneNumber, VpnStrategy = strategy, Device = device };
            entry.Options.RemoteDefaultGateway = useRemoteDefaultGateway;
            return entry;
        }

        public bool UpdateCredentials(RasPreSharedKey key, string value)
        {
            if (Owner == null) throw new InvalidOperationException("The entry is not associated with a phone book.");
            // The key kind is ignored and the value is kept only in memory for the next dial,
            // while DotRas stores it in the system's RAS credentials for the entry.
            PreSharedKey = value;
            return true;
        }
    }

    public sealed class RasEntryCollection : IEnumerable<RasEntry>
    {
        private readonly RasPhoneBook _owner;
        internal RasEntryCollection(RasPhoneBook owner) { _owner = owner; }

        private List<RasEntry> Items { get { return RasPhoneBook.Book(_owner.Path); } }

        public int Count { get { lock (Items) return Items.Count; } }

        public void Add(RasEntry item)
        {
            lock (Items)
            {
                if (Items.Any(e => e.Name == item.Name)) throw new ArgumentException("An entry with the same name already exists.");
                item.Owner = _owner;
                Items.Add(item);
            }
        }

        public void Clear() { lock (Items) Items.Clear(); }
        public bool Contains(string name) { lock (Items) return Items.Any(e => e.Name == name); }
        public bool Remove(string name) { lock (Items) return Items.RemoveAll(e => e.Name == name) > 0; }
        internal RasEntry Find(string name) { lock (Items) return Items.FirstOrDefault(e => e.Name == name); }
        public IEnumerator<RasEntry> GetEnumerator() { lock (Items) return Items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RasPhoneBook : Component
    {
        private static readonly Dictionary<string, List<RasEntry>> Books = new Dictionary<string, List<RasEntry>>();

        public RasPhoneBook() { Entries = new RasEntryCollection(this); }
        public RasPhoneBook(IContainer container) : this() { if (container != null) container.Add(this); }

        public string Path { get; private set; }
        public RasEntryCollection Entries { get; private set; }

        public void Open() { Open(GetPhoneBookPath(RasPhoneBookType.User)); }
        public void Open(string phoneBookPath) { Path = phoneBookPath; }

        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            var folder = phoneBookType == RasPhoneBookType.AllUsers
                ? Environment.SpecialFolder.CommonApplicationData
                : Environment.SpecialFolder.ApplicationData;
            return System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(folder), "Microsoft/Network/Connections/Pbk"), "rasphone.pbk");
        }

        // The phone books are kept in memory; an entry dialled from another book path is looked up in all.
        internal static List<RasEntry> Book(string path)
        {
            lock (Books)
            {
                List<RasEntry> list;
                if (!Books.TryGetValue(path ?? string.Empty, out list)) Books[path ?? string.Empty] = list = new List<RasEntry>();
                return list;
            }
        }

        internal static RasEntry FindEntry(string path, string name)
        {
            RasEntry entry;
            lock (Books)
            {
                entry = Book(path).FirstOrDefault(e => e.Name == name)
                        ?? Books.Values.SelectMany(b => b).FirstOrDefault(e => e.Name == name);
            }
            return entry;
        }
    }

    public sealed class RasEapOptions
    {
        public RasEapOptions(bool nonInteractive, bool logOn, bool preview) { NonInteractive = nonInteractive; LogOn = logOn; Preview = preview; }
        public bool NonInteractive { get; set; }
        public bool LogOn { get; set; }
        public bool Preview { get; set; }
    }

    public sealed class RasDialOptions
    {
        /// <summary>
        /// Only pausedStates is kept, and the dial never reads it, while DotRas keeps each option
        /// as a property and applies it when dialling.
        /// </summary>
        public RasDialOptions(bool usePrefixSuffix, bool pausedStates, bool setModemSpeaker, bool setSoftwareCompression,
            bool disableConnectedUI, bool disableReconnectUI, bool disableReconnect, bool noUser, bool router,
            bool customDial, bool useCustomScripting)
        {
            PausedStates = pausedStates;
        }
        public bool PausedStates { get; set; }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(RasConnectionState state) { State = state; }
        public RasConnectionState State { get; private set; }
    }

    public class DialCompletedEventArgs : AsyncCompletedEventArgs
    {
        public DialCompletedEventArgs(RasHandle handle, Exception error, bool cancelled, bool timedOut, bool connected, object userState)
            : base(error, cancelled, userState)
        {
            Handle = handle; TimedOut = timedOut; Connected = connected;
        }
        public RasHandle Handle { get; private set; }
        public bool TimedOut { get; private set; }
        public bool Connected { get; private set; }
    }

    public class RasConnectionEventArgs : EventArgs
    {
        public RasConnectionEventArgs(RasConnection connection) { Connection = connection; }
        public RasConnection Connection { get; private set; }
    }

    public class RasException : Exception
    {
        public RasException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
        public int ErrorCode { get; private set; }
    }

    public sealed class RasConnectionStatus
    {
        public RasConnectionState ConnectionState { get; internal set; }
        public int ErrorCode { get; internal set; }
        public string ErrorMessage { get; internal set; }
        public string PhoneNumber { get; internal set; }
    }

    public sealed class RasIPInfo
    {
        public IPAddress IPAddress { get; internal set; }
        public IPAddress ServerIPAddress { get; internal set; }
    }

    public sealed class RasConnection
    {
        private static readonly List<RasConnection> Active = new List<RasConnection>();
        private readonly TcpClient _client;
        private int _closed;

        internal RasConnection(RasHandle handle, RasEntry entry, string phoneBookPath, TcpClient client, IPAddress ip)
        {
            Handle = handle; EntryName = entry.Name; PhoneBookPath = phoneBookPath; _client = client;
            SessionId = Guid.NewGuid(); _ip = ip; _server = entry.PhoneNumber;
            lock (Active) Active.Add(this);
            new Thread(WatchSocket) { IsBackground = true, Name = "RasConnection " + EntryName }.Start();
        }

        // A dial that failed: its connection existed while dialling and is gone now.
        internal RasConnection(RasHandle handle, RasEntry entry, string phoneBookPath)
        {
            Handle = handle; EntryName = entry.Name; PhoneBookPath = phoneBookPath; _closed = 1; _server = entry.PhoneNumber;
        }

        private readonly IPAddress _ip;
        private readonly string _server;
        internal event EventHandler Closed;

        public RasHandle Handle { get; private set; }
        public string EntryName { get; private set; }
        public string PhoneBookPath { get; private set; }
        public Guid SessionId { get; private set; }

        public static RasConnection GetActiveConnectionByHandle(RasHandle handle)
        {
            lock (Active) return Active.FirstOrDefault(c => c.Handle == handle);
        }

        public static RasConnection GetActiveConnectionByName(string entryName, string phoneBookPath)
        {
            lock (Active) return Active.FirstOrDefault(c => c.EntryName == entryName && c.PhoneBookPath == phoneBookPath);
        }

        /// <summary>
        /// Only connections dialled by a RasDialer in this process are listed, while DotRas lists
        /// every active RAS connection on the machine, whoever made it.
        /// </summary>
        public static IEnumerable<RasConnection> GetActiveConnections()
        {
            lock (Active) return Active.ToList();
        }

        public RasConnectionStatus GetConnectionStatus()
        {
            // Only the state and the phone number are filled; the error fields stay unset, while
            // DotRas reports what RAS returns for the connection.
            return new RasConnectionStatus { ConnectionState = _closed == 0 ? RasConnectionState.Connected : RasConnectionState.Disconnected, PhoneNumber = _server };
        }

        public object GetProjectionInfo(RasProjectionType projectionType)
        {
            // Only the IP projection has data here, and it carries no server address, while DotRas
            // asks RAS for each projection the connection negotiated.
            return projectionType == RasProjectionType.IP ? new RasIPInfo { IPAddress = _ip } : null;
        }

        public void HangUp() { HangUp(0); }

        /// <summary>
        /// The polling interval is ignored and the socket closes at once, while DotRas polls RAS at
        /// that interval until the connection has ended.
        /// </summary>
        public void HangUp(int pollingInterval) { Close(); }

        private void WatchSocket()
        {
            try
            {
                // The dial read with a short timeout; the session's socket waits for the server.
                _client.GetStream().ReadTimeout = Timeout.Infinite;
                var buffer = new byte[256];
                while (_client.GetStream().Read(buffer, 0, buffer.Length) > 0) { }
            }
            catch (Exception) { }
            Close();
        }

        private void Close()
        {
            if (Interlocked.Exchange(ref _closed, 1) != 0) return;
            lock (Active) Active.Remove(this);
            try { _client.Close(); } catch (Exception) { }
            var closed = Closed;
            if (closed != null) closed(this, EventArgs.Empty);
        }
    }

    public class RasDialer : Component
    {
        private CancellationTokenSource _cancel;

        public RasDialer() { Timeout = System.Threading.Timeout.Infinite; }
        public RasDialer(IContainer container) : this() { if (container != null) container.Add(this); }

        public NetworkCredential Credentials { get; set; }
        public RasEapOptions EapOptions { get; set; }
        public RasDialOptions Options { get; set; }
        public string EntryName { get; set; }
        public string PhoneBookPath { get; set; }
        public int Timeout { get; set; }
        public bool IsBusy { get { return _cancel != null; } }

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<DialCompletedEventArgs> DialCompleted;
        public event EventHandler<ErrorEventArgs> Error;

        public RasHandle DialAsync()
        {
            if (string.IsNullOrEmpty(EntryName)) throw new ArgumentException("EntryName");
            var entry = RasPhoneBook.FindEntry(PhoneBookPath, EntryName);
            if (entry == null) throw new ArgumentException(string.Format("The entry '{0}' does not exist in the phone book.", EntryName));
            if (_cancel != null) throw new InvalidOperationException("A dial operation is already in progress.");
            var handle = new RasHandle();
            var cancel = _cancel = new CancellationTokenSource();
            var credentials = Credentials;
            int timeout = Timeout;
            new Thread(() => Dial(handle, entry, credentials, timeout, cancel)) { IsBackground = true, Name = "RasDialer" }.Start();
            return handle;
        }

        public void DialAsyncCancel()
        {
            var cancel = _cancel;
            if (cancel != null) cancel.Cancel();
        }

        private void Dial(RasHandle handle, RasEntry entry, NetworkCredential credentials, int timeout, CancellationTokenSource cancel)
        {
            var started = DateTime.UtcNow;
            TcpClient client = null;
            Exception error = null;
            bool timedOut = false, connected = false;
            IPAddress ip = null;
            try
            {
                Func<bool> expired = () => timeout > 0 && (DateTime.UtcNow - started).TotalMilliseconds > timeout;
                Action<RasConnectionState> state = s =>
                {
                    cancel.Token.ThrowIfCancellationRequested();
                    if (expired()) throw new TimeoutException();
                    var h = StateChanged;
                    if (h != null) h(this, new StateChangedEventArgs(s));
                };
                // The states come in a fixed order at steps of the TCP exchange, not as RAS
                // reports them, and cancellation or an expired Timeout is noticed only at these
                // calls and while the reply is read.
                state(RasConnectionState.OpenPort);
                state(RasConnectionState.PortOpened);
                state(RasConnectionState.ConnectDevice);
                client = new TcpClient();
                var port = Environment.GetEnvironmentVariable("BRABEZA_RAS_PORT");
                var connect = client.BeginConnect(entry.PhoneNumber, string.IsNullOrEmpty(port) ? 1723 : int.Parse(port), null, null);
                // Any failure to connect within the Timeout, or within 30 seconds when there is
                // none, becomes RAS error 800, while DotRas reports whichever error code RAS
                // returns.
                if (!WaitHandle.WaitAll(new[] { connect.AsyncWaitHandle }, timeout > 0 ? timeout : 30000) || !client.Connected)
                    throw new RasException(800, "The remote connection was not made because the attempted VPN tunnels failed.");
                client.EndConnect(connect);
                state(RasConnectionState.DeviceConnected);
                state(RasConnectionState.AllDevicesConnected);
                state(RasConnectionState.Authenticate);
                var stream = client.GetStream();
                var request = string.Format("DIAL {0} {1} {2} {3}\n", entry.VpnStrategy,
                    Escape(credentials == null ? null : credentials.UserName), Escape(credentials == null ? null : credentials.Password),
                    Escape(entry.Options.UsePreSharedKey ? entry.PreSharedKey : null));
                var bytes = Encoding.UTF8.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);
                var reply = ReadLine(stream, cancel, expired);
                state(RasConnectionState.AuthNotify);
                var parts = (reply ?? "ERR 800 no reply").Split(new[] { ' ' }, 3);
                if (parts[0] != "OK")
                    throw new RasException(parts.Length > 1 ? int.Parse(parts[1]) : 800, parts.Length > 2 ? parts[2] : reply);
                ip = IPAddress.Parse(parts[1]);
                state(RasConnectionState.Projected);
                state(RasConnectionState.Authenticated);
                connected = true;
            }
            catch (OperationCanceledException) { }
            catch (TimeoutException) { timedOut = true; }
            catch (Exception ex) { error = ex; }
            RasConnection connection = null;
            if (connected && !cancel.IsCancellationRequested)
            {
                connection = new RasConnection(handle, entry, PhoneBookPath, client, ip);
                RasConnectionWatcher.Attach(connection);
            }
            else if (client != null)
            {
                client.Close();
            }
            _cancel = null;
            if (connection != null)
            {
                var h = StateChanged;
                if (h != null) h(this, new StateChangedEventArgs(RasConnectionState.Connected));
            }
            var completed = DialCompleted;
            if (completed != null)
                completed(this, new DialCompletedEventArgs(handle, error, connection == null && error == null && !timedOut, timedOut, connection != null, null));
            if (connection == null)
            {
                // As RAS does, the connection that existed while dialling leaves the list of active
                // connections, which a watcher of all connections reports.
                RasConnectionWatcher.DialEnded(new RasConnection(handle, entry, PhoneBookPath));
            }
        }

        private static string Escape(string value)
        {
            return string.IsNullOrEmpty(value) ? "-" : Uri.EscapeDataString(value);
        }

        private static string ReadLine(NetworkStream stream, CancellationTokenSource cancel, Func<bool> expired)
        {
            var line = new List<byte>();
            var one = new byte[1];
            stream.ReadTimeout = 250;
            while (true)
            {
                cancel.Token.ThrowIfCancellationRequested();
                if (expired()) throw new TimeoutException();
                int read;
                try { read = stream.Read(one, 0, 1); }
                catch (IOException) { continue; }
                if (read == 0) return line.Count == 0 ? null : Encoding.UTF8.GetString(line.ToArray());
                if (one[0] == '\n') return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
                line.Add(one[0]);
            }
        }
    }

    public class RasConnectionWatcher : Component, ISupportInitialize
    {
        private static readonly List<RasConnectionWatcher> Watchers = new List<RasConnectionWatcher>();
        private RasHandle _handle;

        public RasConnectionWatcher() { lock (Watchers) Watchers.Add(this); }
        public RasConnectionWatcher(IContainer container) : this() { if (container != null) container.Add(this); }

        public bool EnableRaisingEvents { get; set; }

        public RasHandle Handle
        {
            get { return _handle; }
            set
            {
                _handle = value;
                var connection = value == null ? null : RasConnection.GetActiveConnectionByHandle(value);
                if (connection != null) Watch(connection);
            }
        }

        public event EventHandler<RasConnectionEventArgs> Connected;
        public event EventHandler<RasConnectionEventArgs> Disconnected;
        public event EventHandler<ErrorEventArgs> Error;

        public void BeginInit() { }
        public void EndInit() { }

        internal static void Attach(RasConnection connection)
        {
            List<RasConnectionWatcher> watchers;
            lock (Watchers) watchers = Watchers.Where(w => w.EnableRaisingEvents && w._handle == null).ToList();
            foreach (var w in watchers)
            {
                w.Watch(connection);
                var h = w.Connected;
                if (h != null) h(w, new RasConnectionEventArgs(connection));
            }
        }

        internal static void DialEnded(RasConnection connection)
        {
            List<RasConnectionWatcher> watchers;
            lock (Watchers) watchers = Watchers.Where(w => w.EnableRaisingEvents && w._handle == null).ToList();
            foreach (var w in watchers)
            {
                var h = w.Disconnected;
                if (h != null) h(w, new RasConnectionEventArgs(connection));
            }
        }

        private readonly HashSet<RasConnection> _watched = new HashSet<RasConnection>();

        private void Watch(RasConnection connection)
        {
            lock (_watched)
            {
                if (!_watched.Add(connection)) return;
            }
            connection.Closed += (s, e) =>
            {
                var h = Disconnected;
                // A watcher whose connection ended watches all connections again: its callers keep one watcher for good.
                if (_handle == connection.Handle) _handle = null;
                if (EnableRaisingEvents && h != null && (_handle == null || _handle == connection.Handle)) h(this, new RasConnectionEventArgs(connection));
            };
        }

        protected override void Dispose(bool disposing)
        {
            lock (Watchers) Watchers.Remove(this);
            base.Dispose(disposing);
        }
    }
}
