// Added for the build: the activation and usage managers and the server randomizer, whose files
// are missing, written from their callers (MainForm, VerificationForm). Activation and the
// simultaneous-use check are asked of the service; nothing here passes them locally.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace BrabeZa
{
    /// <summary>
    /// Activates the client with a code: the service checks the code for this device, and only a
    /// code it accepts is saved (encrypted, in the settings).
    /// </summary>
    public class ActivationManager : IDisposable
    {
        private readonly string _baseDir;
        private readonly EUnitsTestMode _unitsTestMode;
        private Thread _worker;
        private volatile bool _disposed;
        private bool _reactivated;

        public ActivationManager(string baseDir, EUnitsTestMode unitsTestMode)
        {
            _baseDir = baseDir;
            _unitsTestMode = unitsTestMode;
            Status = EActivationStatus.None;
        }

        public event EventHandler ActivationCompleted;
        public event EventHandler<ActivationProgressEventArgs> ProgressChanged;

        public EActivationStatus Status { get; private set; }

        /// <summary>
        /// True when an activation code is saved.
        /// </summary>
        public bool IsActivated()
        {
            return !string.IsNullOrEmpty(CryptoUtils.GetActivationCode());
        }

        /// <summary>
        /// True when the last Activate in this run was accepted.
        /// </summary>
        public bool IsReactivated()
        {
            return _reactivated && IsActivated();
        }

        /// <summary>
        /// Starts the check in the background; ProgressChanged reports it and ActivationCompleted
        /// ends it.
        /// </summary>
        public void Activate(string code)
        {
            _reactivated = false;
            Status = EActivationStatus.InProgress;
            _worker = new Thread(() => DoActivate(code)) { IsBackground = true, Name = "Activation" };
            _worker.Start();
        }

        private void DoActivate(string code)
        {
            try
            {
                OnProgressChanged(10);
                var httpClient = new HttpUtil(AppUtils.GetActivationUrl());
                httpClient.AddParameter("activation_code", code);
                httpClient.AddParameter("device_id", MainForm.DeviceId ?? FingerPrint.Value());
                httpClient.AddParameter("os_version", string.Format("win{0}", MainForm.GetOsInfo()));
                httpClient.AddParameter("client_version", MainForm.AppVersion);
                OnProgressChanged(30);

                using (HttpWebResponse response = httpClient.ExecutePost(100000))
                {
                    OnProgressChanged(70);
                    string body = HttpUtil.GetResponseBody(response);
                    Status = ParseStatus(response.StatusCode, body);
                }
                AppUtils.LogManager.TraceMessage("Activation result: {0}", Status);

                if (Status == EActivationStatus.Activated)
                {
                    CryptoUtils.SaveActivationCode(code);
                    _reactivated = true;
                }
                OnProgressChanged(100);
            }
            catch (Exception e)
            {
                AppUtils.LogManager.TraceMessage("Activation error. {0}", e.Message);
                Status = EActivationStatus.UnknownError;
            }

            if (!_disposed && ActivationCompleted != null)
            {
                ActivationCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The reply is &lt;activation&gt;&lt;status&gt;ACTIVATED|NOT_FOUND|REVOKED|NOT_AUTHORIZED&lt;/status&gt;&lt;/activation&gt;.
        /// </summary>
        internal static EActivationStatus ParseStatus(HttpStatusCode httpStatus, string body)
        {
            string status = null;
            try
            {
                var element = XDocument.Parse(body).Root.Element("status");
                status = element != null ? element.Value.Trim().ToUpperInvariant() : null;
            }
            catch (Exception)
            {
            }

            switch (status)
            {
                case "ACTIVATED":
                    return httpStatus == HttpStatusCode.OK ? EActivationStatus.Activated : EActivationStatus.UnknownError;
                case "NOT_FOUND":
                    return EActivationStatus.NotFound;
                case "REVOKED":
                    return EActivationStatus.Revoked;
                case "NOT_AUTHORIZED":
                    return EActivationStatus.NotAuthorized;
            }
            return httpStatus == HttpStatusCode.NotFound ? EActivationStatus.NotFound
                : httpStatus == HttpStatusCode.Unauthorized || httpStatus == HttpStatusCode.Forbidden ? EActivationStatus.NotAuthorized
                : EActivationStatus.UnknownError;
        }

        private void OnProgressChanged(int value)
        {
            if (!_disposed && ProgressChanged != null)
            {
                ProgressChanged(this, new ActivationProgressEventArgs(value));
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }

    /// <summary>
    /// Asks the connection-requests server whether this code may connect now (it refuses when the
    /// code is in use on too many devices), sends heartbeats while connected and reports the end
    /// of the session.
    /// </summary>
    public class UsageManager
    {
        public enum EUnitsTestMode
        {
            None
        }

        private readonly string _activationCode;
        private readonly string _deviceId;
        private readonly string _appVersion;
        private readonly string _osVersion;
        private readonly EUnitsTestMode _unitsTestMode;
        private string _sessionId;

        public UsageManager(string activationCode, string deviceId, string appVersion, string osVersion, EUnitsTestMode unitsTestMode)
        {
            _activationCode = activationCode;
            _deviceId = deviceId;
            _appVersion = appVersion;
            _osVersion = osVersion;
            _unitsTestMode = unitsTestMode;
        }

        /// <summary>
        /// True from an accepted OKtoConnect until DisconnectAsync.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// While the VPN is up the requests go through it, so no proxy is looked up.
        /// </summary>
        public bool VpnConnected { private get; set; }

        /// <summary>
        /// Only an "OK" reply lets the client connect; "FORBIDDEN", an error reply or no reply
        /// refuse.
        /// </summary>
        public EUsageManagerResult OKtoConnect()
        {
            try
            {
                string reply = Send("connect", 30000).Trim();
                AppUtils.LogManager.TraceMessage("Connection request reply: {0}", reply);
                if (reply.StartsWith("OK", StringComparison.Ordinal))
                {
                    _sessionId = reply.Length > 2 ? reply.Substring(2).Trim() : null;
                    IsConnected = true;
                    return EUsageManagerResult.OK;
                }
            }
            catch (Exception e)
            {
                AppUtils.LogManager.TraceMessage("Connection request error. {0}", e.Message);
            }
            return EUsageManagerResult.Forbidden;
        }

        public void Heartbeat()
        {
            if (!IsConnected) return;
            ThreadPool.QueueUserWorkItem(s => SendQuietly("heartbeat"));
        }

        public void DisconnectAsync()
        {
            if (!IsConnected) return;
            IsConnected = false;
            ThreadPool.QueueUserWorkItem(s => SendQuietly("disconnect"));
        }

        private void SendQuietly(string action)
        {
            try
            {
                AppUtils.LogManager.TraceMessage("Connection request {0}: {1}", action, Send(action, 30000).Trim());
            }
            catch (Exception e)
            {
                AppUtils.LogManager.TraceMessage("Connection request {0} error. {1}", action, e.Message);
            }
        }

        private string Send(string action, int timeout)
        {
            string baseUrl = AppUtils.GetConnectUrl();
            if (string.IsNullOrEmpty(baseUrl)) throw new InvalidOperationException("The connection requests server is not known yet");
            var httpClient = new HttpUtil((baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/") + action) { VpnConnected = VpnConnected };
            httpClient.AddParameter("activation_code", _activationCode ?? string.Empty);
            httpClient.AddParameter("device_id", _deviceId ?? string.Empty);
            httpClient.AddParameter("client_version", _appVersion ?? string.Empty);
            httpClient.AddParameter("os_version", _osVersion ?? string.Empty);
            if (_sessionId != null) httpClient.AddParameter("session_id", _sessionId);
            using (HttpWebResponse response = httpClient.ExecutePost(timeout))
            {
                string body = HttpUtil.GetResponseBody(response);
                return response.StatusCode == HttpStatusCode.OK ? body : "ERROR " + (int)response.StatusCode + " " + body;
            }
        }
    }

    /// <summary>
    /// Gives the cluster's servers of one protocol one by one in random order, then null.
    /// </summary>
    public class ServerRandomizer
    {
        private readonly Queue<Server> _servers;

        public ServerRandomizer(ServerCluster cluster, ServerProtocol protocol)
        {
            var random = new Random();
            var servers = cluster == null || cluster.server == null
                ? new Server[0]
                : cluster.server.Where(s => s.protocol == protocol).OrderBy(s => random.Next()).ToArray();
            _servers = new Queue<Server>(servers);
        }

        // ReSharper disable once InconsistentNaming
        public Server getRandomServer()
        {
            return _servers.Count > 0 ? _servers.Dequeue() : null;
        }
    }
}
