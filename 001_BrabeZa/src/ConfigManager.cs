/*
 * Keeps the application's server cluster list current on a background worker. At start the worker
 * uses the encrypted cache file unless it is missing, empty, older than the executable or a remote
 * load is forced. It then loops, waiting on an auto-reset handle between remote fetches. A remote
 * fetch posts device and client details, undoes gzip or deflate encoding, deserializes the XML
 * into the shared _clusterList and rewrites the cache. Every parse rebuilds icon images, looks for
 * a newer release and pushes the website and referral URLs into AppUtils. Most public properties
 * read parts of _clusterList, with fallbacks when it or its parts are null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Xml.Serialization;
using BrabeZa.API.Model.ClusterList;
using Cookie = System.Net.Cookie;

namespace BrabeZa
{
	public class ConfigManager
	{
		// ReSharper disable InconsistentNaming
		public static long ClusterListUpdatePeriodNormal = 10800000; //3 hours
		/// <summary>
		/// Replaces the normal period whenever UnitsTestMode is EmptyClusterList.
		/// </summary>
		public static long ClusterListUpdatePeriodTest = 30000; //30sec
		/// <summary>
		/// After a failed remote pass the loop retries after this shorter wait, except in
		/// EmptyClusterList test mode.
		/// </summary>
		const long ClusterListUpdatePeriodOnError = 1800000; //0.5 hour
		// ReSharper restore InconsistentNaming		
		HttpWebResponse _response;
		/// <summary>
		/// Set after any successful local or remote load; while it is false, an offline network or
		/// a remote error raises NetworkNotAvailableEvent.
		/// </summary>
		bool _configLoaded;
		ClusterList _clusterList;
		readonly string _configFile;
		/// <summary>
		/// Recomputed by CheckNewVersion on every parse; null when no newer build is listed.
		/// </summary>
		string _newVersionLocation;
		BackgroundWorker _worker;
		/// <summary>
		/// Compared against each latest_app entry's os in CheckNewVersion.
		/// </summary>
		string _osName = "Windows";
        readonly XmlSerializer _serializer;
		/// <summary>
		/// Auto-reset, so each Set releases one wait; Stop sets it so the worker's timed wait
		/// returns early instead of running out the delay.
		/// </summary>
		private readonly EventWaitHandle _waitHandle;
		/// <summary>
		/// Rebuilt from the list's embedded icons on each parse.
		/// </summary>
		Dictionary<string, Image> _iconsMap;
		
		public readonly string SubscriptionExpiredStatus = "REVOKED";
        public readonly string ActiveStatus = "ACTIVE";
		/// <summary>
		/// PermissionDenied compares error_code with this value, and ParseConfigStream accepts a
		/// list carrying it despite its error text.
		/// </summary>
		public readonly int FraudsterCode = 501;

		public ConfigManager(string baseDir)
		{
            _configFile = baseDir + "\\elc.dat";
            _serializer = new XmlSerializer(typeof(ClusterList));
			_waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
			// While false, TryLoadLocalConfig trusts an existing cache unless the executable is at
			// least as new as the cache.
			ForceLoadRemoteConfig = false;
		}

		public Subscription Subscription
		{
            get { return _clusterList != null ? _clusterList.subscription : null; }
		}

        public DateTime LastDownloadDate
		{
            get { return GetLastDownloadDate(); }
		}

		public string FileVersion
		{
            get { return _clusterList != null ? _clusterList.file_id : "unknown"; }
		}

        public ServerCluster[] Clusters
		{
            // An empty array is returned instead of null, so callers can enumerate without checks.
            get { return (_clusterList == null || _clusterList.cluster == null) ? new ServerCluster[0] : _clusterList.cluster; }
		}

        public ServerCluster[] RecommendedClusters
        {
            get
            {
                if (_clusterList.cluster == null || _clusterList.recommended_clusters == null)
                    return new ServerCluster[0];

                // Inner join on name: recommended entries matching no cluster are dropped, and a
                // name shared by two clusters yields two results. Each result is a new
                // ServerCluster, so editing one leaves Clusters untouched.
                var recommendedClusters =
                    from recCluster in _clusterList.recommended_clusters
                    join cluster in _clusterList.cluster on recCluster.Value equals cluster.name
                    select new ServerCluster
                               {
                                   server = cluster.server,
                                   name = cluster.name,
                                   icon_id = cluster.icon_id,
                                   sort_order =
                                       recCluster.sort_orderSpecified ? recCluster.sort_order : cluster.sort_order,
                                   Icon = cluster.Icon
                               };

                return recommendedClusters.ToArray();
            }
        }

		public ServerCluster BestLocation
		{
            // Null when no cluster's name equals best_location.
            get { return _clusterList.cluster == null ? null : _clusterList.cluster.FirstOrDefault(c => (c.name == _clusterList.best_location)); }
		}

        public UserMessage UserMessage 
        {
            get
            {
                if (_clusterList == null || _clusterList.messages == null) return null;

                var count = _clusterList.messages.GetLength(0);
                // GetLength(0) is the array length; with no messages the property returns null.
                if (count == 0) return null;

                if (count == 1) return _clusterList.messages[0];

                // A new Random on each read, so repeated reads may return different messages; with
                // 3 messages the index is 0, 1 or 2.
                var random = new Random();
                var randomIndex = random.Next(0, count);
                return _clusterList.messages[randomIndex];
            }
        }

        public int HeartbeatPeriod
	    {
            // Defaults to 300 seconds when the list, its conn_requests section or the specified
            // flag is absent.
            get { return (_clusterList == null || _clusterList.conn_requests == null || !_clusterList.conn_requests.heart_beat_period_secondsSpecified) ? 300 : _clusterList.conn_requests.heart_beat_period_seconds; }
	    }

        public string ConnectionRequestServerUrl
	    {
            get
            {
                // Falls back to a fixed built-in address when the list, its section or the URL is
                // missing or empty.
                return _clusterList != null && _clusterList.conn_requests != null && !string.IsNullOrEmpty(_clusterList.conn_requests.connection_request_server_url) ? 
                    _clusterList.conn_requests.connection_request_server_url 
                    : "https://conn-requests-staging.example/";
            }
	    }

        public string NewVersionLocation { get { return _newVersionLocation; } }
        public string WebsiteUrl { get { return _clusterList == null ? null : _clusterList.website_url; } }
	    public string BuyNewSubscriptionUrl
	    {
            get
            {
                if (_clusterList == null) return null;

                // Precedence is the subscription's purchase URL, then website_url, then null.
                if (_clusterList.subscription != null && !string.IsNullOrEmpty(_clusterList.subscription.buy_new_subscription_url))
                    return _clusterList.subscription.buy_new_subscription_url;

                if (_clusterList.website_url != null)
                    return _clusterList.website_url;

                return null;
            }
	    }
        public bool PermissionDenied { get { return _clusterList.error_code == FraudsterCode; } }
		public bool ForceLoadRemoteConfig { get; set; }
        public string[] SmartDnsAddresses
        {
            get { return _clusterList.smartdns != null ? _clusterList.smartdns.Select(ip => ip.Value).ToArray() : new string[0]; }
        }

        /// <summary>
        /// True for a null list, a null cluster array or zero clusters; a local load that ends this
        /// way forces a remote download.
        /// </summary>
        private bool IsClusterListEmpty { get { return _clusterList == null || _clusterList.cluster == null || !_clusterList.cluster.Any(); } }
		public event EventHandler ClusterListChangedEvent;
		public event EventHandler ClusterDownloadingStartedEvent;
        public event EventHandler NetworkNotAvailableEvent; 
		
		/// <summary>
		/// Each call creates a new worker whose DoWork runs TryLoadLocalConfig, GetDelay and
		/// CheckRemoteConfigUpdates in that order.
		/// </summary>
		public void Start()
		{
			_worker = new BackgroundWorker { WorkerSupportsCancellation = true };
			_worker.DoWork += Worker_DoWork;
			_worker.RunWorkerAsync();
		}

		public void Stop()
		{
			// CancelAsync only sets CancellationPending; setting the handle wakes the wait so the
			// loop sees the flag at once.
			if (_worker != null) _worker.CancelAsync();
			_waitHandle.Set();
		}

		public void NotifyClusterListChanged()
		{
			if (ClusterListChangedEvent != null) ClusterListChangedEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// Failures are logged and swallowed, leaving _configLoaded unchanged, which callers check
		/// afterwards.
		/// </summary>
		private void LoadLocalConfig()
		{
			FileStream fs = null;

			try
			{
				fs = new FileStream(_configFile, FileMode.Open, FileAccess.Read);
				var stream = CryptoUtils.GetCryptoInputStream(fs);
				AppUtils.LogManager.TraceMessage("Local config stream readed successfully.");

				ParseConfigStream(stream, true);
				NotifyClusterListChanged();

				_configLoaded = true;
				AppUtils.LogManager.TraceMessage("Local config loaded successfully");

			}
			catch (Exception e)
			{
				AppUtils.LogManager.TraceMessage("Local config loading error. {0}", e.Message);
			}
			finally
			{
				// Closes the underlying file whether or not decryption and parsing succeeded.
				if (fs != null) fs.Close();
			}
		}

		/// <summary>
		/// No catch here: network, parse or list errors propagate to the catch in
		/// CheckRemoteConfigUpdates.
		/// </summary>
		private void LoadRemoteConfig()
		{
            AppUtils.LogManager.TraceMessage("Start to load remote config...");
            var stream = GetResponseStream();
            AppUtils.LogManager.TraceMessage("Remote config stream readed successfully.");
            ParseConfigStream(stream, false);
			NotifyClusterListChanged();
			// If the worker is started again, TryLoadLocalConfig will then fetch remotely instead
			// of trusting the cache.
			ForceLoadRemoteConfig = true;
		}

		private Stream GetResponseStream()
		{
            HttpUtil httpClient = new HttpUtil(AppUtils.GetConfigUrl());
			httpClient.AddParameter("activation_code", CryptoUtils.GetActivationCode());
			httpClient.AddParameter("os_version", string.Format("win{0}", MainForm.GetOsInfo()));
			httpClient.AddParameter("client_version", MainForm.AppVersion);
			httpClient.AddParameter("device_id", MainForm.DeviceId);
			httpClient.AddParameter("include_pptp_l2tp_ipsec_servers", "1");
			httpClient.AddParameter("include_sstp_servers", "1");
			httpClient.AddParameter("show_messages", "1");
            httpClient.AddParameter("include_recommended_clusters", "1");
            httpClient.AddParameter("conn_requests", "1");
            httpClient.AddParameter("smartdns", "1");

			_response = httpClient.ExecutePost(100000);

			var stream = _response.GetResponseStream();
            // The body is wrapped per ContentEncoding; for example "gzip" gets a GZipStream, and
            // an unmatched value returns the raw stream.
            if (_response.ContentEncoding.ToLower().Contains("gzip"))
				return new GZipStream(stream, CompressionMode.Decompress);

			if (_response.ContentEncoding.ToLower().Contains("deflate"))
				return new DeflateStream(stream, CompressionMode.Decompress);

			return stream;
		}

		private void ParseConfigStream(Stream stream, bool isLocal)
		{
			var cur = Environment.CurrentDirectory;
			// The working directory is switched to the common application data folder during
			// deserialization and restored in finally even if it throws.
			Environment.CurrentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			try
			{
				AppUtils.LogManager.TraceMessage(string.Format("Start to parse {0} config...", isLocal ? "local" : "remote"));
                // _clusterList is replaced before validation, so a list carrying an error stays
                // current even when the throw below happens.
                _clusterList = (ClusterList) _serializer.Deserialize(stream);
				stream.Close();
				if (_response != null) _response.Close();

				// Only ExternalException is caught below, so this exception reaches
				// LoadLocalConfig's catch or the remote loop's catch.
				if (_clusterList.error != null && !PermissionDenied)
				    throw new Exception("Can't get cluster list error: " + _clusterList.error);

                // Icons are built first so Icon is set on the freshly deserialized clusters before
                // listeners read them.
                CreateCountryIcons();
                CheckNewVersion();

                AppUtils.SetServerUrl(_clusterList.website_url);
                AppUtils.ReferAFriendUrl = _clusterList.subscription == null || string.IsNullOrEmpty(_clusterList.subscription.referral_dashboard_url) ? _clusterList.website_url : _clusterList.subscription.referral_dashboard_url;

                AppUtils.LogManager.TraceMessage(string.Format("{0} config parsed successfully{1}",
						 isLocal ? "Local" : "Remote", IsClusterListEmpty ? ", but cluster list is empty" : string.Empty));

			}
			catch (System.Runtime.InteropServices.ExternalException e)
			{
			    AppUtils.LogManager.TraceMessage("ExternalException during config deserialization: {0}", e.InnerException.Message);
			}
			finally
			{
				Environment.CurrentDirectory = cur;
			}
		}

		private void CheckNewVersion()
		{
			_newVersionLocation = null;
			// The app version is read as an invariant-culture float, so "1.25" becomes 1.25
			// regardless of the system's decimal separator.
			var currentVersion = float.Parse(MainForm.AppVersion, CultureInfo.InvariantCulture.NumberFormat);
            if (_clusterList != null && _clusterList.latest_app != null)
            {
                foreach (var latestApp in _clusterList.latest_app)
                {
                    // The first matching entry that is newer wins, not the highest version listed.
                    if (latestApp.os == _osName && latestApp.version > currentVersion)
                    {
                        _newVersionLocation = latestApp.Value;
                        break;
                    }
                }
            }
		}

		/// <summary>
		/// FileMode.Create truncates the existing cache before the encrypted XML is written.
		/// </summary>
		private void StoreLocalConfig()
		{
			using (FileStream fs = new FileStream(_configFile, FileMode.Create, FileAccess.Write))
			{
				AppUtils.LogManager.TraceMessage("Store config in file {0}", _configFile);
			    var stream = CryptoUtils.GetCryptoOutputStream(fs);

				string cur = Environment.CurrentDirectory;
				Environment.CurrentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

				try
				{
                    _serializer.Serialize(stream, _clusterList);
					// Completes the encrypted output before the file is closed; skipping it would
					// leave the final block unwritten.
					stream.FlushFinalBlock();

					fs.Close();
					AppUtils.LogManager.TraceMessage("Config stored successfully");
				}
				catch (System.Runtime.InteropServices.ExternalException e)
				{
                    AppUtils.LogManager.TraceMessage("ExternalException during config serialization : {0}", e.InnerException.Message);
				}
				finally
				{
					Environment.CurrentDirectory = cur;
				}
			}
		}

		private DateTime GetLastDownloadDate()
		{
            // The file's write time is the download time, as the cache is rewritten after every
            // remote load.
            DateTime dateTime = File.GetLastWriteTime(_configFile);
			return dateTime;
		}

        private void CreateCountryIcons()
        {
			if (_clusterList.icons != null)
            {
                _iconsMap = new Dictionary<string, Image>(_clusterList.icons.Length);

				foreach (CountryIcon icon in _clusterList.icons)
                {
                    byte[] data = Convert.FromBase64String(icon.Value);
                    MemoryStream ms = new MemoryStream(data);
                    // The stream is left open because an Image created by FromStream needs its
                    // source stream for the image's lifetime.
                    Image image = Image.FromStream(ms);
                    // Add throws on a duplicate icon id, which aborts the parse.
                    _iconsMap.Add(icon.id, image);
                }

	            Image img;
                foreach (ServerCluster serverCluster in _clusterList.cluster)
                    if (_iconsMap.TryGetValue(serverCluster.icon_id, out img)) serverCluster.Icon = img;
            }
        }

        #region Background worker operations

        /// <summary>
        /// Returns true when the remote fetch should start with no delay.
        /// </summary>
        private bool TryLoadLocalConfig()
        {
			AppUtils.LogManager.TraceMessage("Start to load local config...");

			bool reloadAfterUpdate = false;
			try
			{
                FileInfo fileInfo = new FileInfo(_configFile);
				if (fileInfo.Exists)
				{
					if(AppUtils.UnitsTestMode != EUnitsTestMode.EmptyClusterList)
					{
						// A cache written no later than the executable was modified counts as
						// stale, so a newly installed build always refetches.
						var appModTime = new FileInfo(Assembly.GetExecutingAssembly().Location).LastWriteTime;
						var lastDownloadTime = GetLastDownloadDate();

						if(ForceLoadRemoteConfig || appModTime.CompareTo(lastDownloadTime) >= 0)
						{
							ForceRemoteConfigDownload(out reloadAfterUpdate);
						}
					}

					if(!reloadAfterUpdate)
					{
						LoadLocalConfig();
						if(IsClusterListEmpty)
						{
							ForceRemoteConfigDownload(out reloadAfterUpdate);	
						}
					}
				}
				else
				{
					AppUtils.LogManager.TraceMessage("Local config is not found");
					ForceRemoteConfigDownload(out reloadAfterUpdate);
				}
			}
			catch (Exception ex)
			{
				AppUtils.LogManager.TraceMessage("Local config load error. {0}", ex.Message);
                // Only exceptions escaping LoadLocalConfig reach here; the cache is deleted and a
                // download forced.
                File.Delete(_configFile);
				ForceRemoteConfigDownload(out reloadAfterUpdate);
			}

			return reloadAfterUpdate;
        }

		/// <summary>
		/// Only raises the event and sets the flag; the download itself happens in
		/// CheckRemoteConfigUpdates when the delay is zero.
		/// </summary>
		void ForceRemoteConfigDownload(out bool reloadAfterUpdate)
		{
			if(ClusterDownloadingStartedEvent != null)
				ClusterDownloadingStartedEvent(this, EventArgs.Empty);
			
			AppUtils.LogManager.TraceMessage("Force remote config download");
			reloadAfterUpdate = true;
		}

        private long GetDelay(bool reloadAfterUpdate)
        {
            long delay = 0;

            if (!reloadAfterUpdate)
            {
                //reload local config only if it wasn't updated or remote server is unavailable
                var lastDownloadTime = GetLastDownloadDate();
                var timeSpan = DateTime.Now.Subtract(lastDownloadTime);

				if(AppUtils.UnitsTestMode != EUnitsTestMode.EmptyClusterList)
				{
					// Waits out the rest of the normal period: a cache written 1 hour ago gives
					// 10800000 - 3600000 = 7200000 ms, while a cache dated in the future gives 0.
					delay = (timeSpan.TotalMilliseconds >= 0) ? ClusterListUpdatePeriodNormal - (long)timeSpan.TotalMilliseconds : (long)0;
				}
				else
				{
					delay = ClusterListUpdatePeriodTest;
				}
            }

            // A cache older than the period gives a negative value, clamped here so the fetch runs
            // at once.
            if (delay < 0) delay = 0;
            return delay;
        }

        private void CheckRemoteConfigUpdates(long delay)
        {
			while (!_worker.CancellationPending)
			{
			    AppUtils.LogManager.TraceMessage("Waiting {0} ms to load remote config...", delay);
				// The delay is cast to int for WaitOne; the wait ends on timeout or when Stop sets
				// the handle.
				_waitHandle.WaitOne((int)delay);

				try
				{
					if (!_worker.CancellationPending)
					{
						if (AppUtils.IsNetworkOnline)
						{
							LoadRemoteConfig();
							// The cache is rewritten only after a successful remote parse, which
							// also refreshes the time GetDelay reads.
							StoreLocalConfig();
							_configLoaded = true;
							AppUtils.LogManager.TraceMessage("Remote config loaded successfully");
						}
						else 
							if(!_configLoaded)
								if(NetworkNotAvailableEvent != null) NetworkNotAvailableEvent(this, EventArgs.Empty);
				
#pragma warning disable 162
						// After a successful or offline pass the next wait is the full period.
						delay = AppUtils.UnitsTestMode != EUnitsTestMode.EmptyClusterList ? ClusterListUpdatePeriodNormal : ClusterListUpdatePeriodTest;
#pragma warning restore 162
					}
				}
				catch (Exception ex)
				{
                    AppUtils.LogManager.TraceMessage("Remote config error: {0}\r\n{1}", ex.Message, ex.StackTrace);

					// A local load is tried only if nothing has loaded yet, so a working earlier
					// list is kept.
					if (!_configLoaded)
					{
					    AppUtils.LogManager.TraceMessage("Try to load local config instead.");
                        LoadLocalConfig();
					}

					if (!_configLoaded)
					{
					    AppUtils.LogManager.TraceMessage("Can't load both remote and local config, show error screen");
						if (NetworkNotAvailableEvent != null) NetworkNotAvailableEvent(this, EventArgs.Empty);
					}

					// Failed passes retry sooner than normal ones, except in EmptyClusterList test
					// mode.
					delay = AppUtils.UnitsTestMode != EUnitsTestMode.EmptyClusterList ? ClusterListUpdatePeriodOnError : ClusterListUpdatePeriodTest;
				}
			} // while
        }

        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
			bool reloadAfterUpdate = TryLoadLocalConfig();
            long delay = GetDelay(reloadAfterUpdate);
            CheckRemoteConfigUpdates(delay);
        }

        #endregion
	}
}
