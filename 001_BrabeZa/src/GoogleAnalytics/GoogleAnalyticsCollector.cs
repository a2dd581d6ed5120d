/*
 * Queues analytics hits (screens, events and timings) from any thread and drains them on one
 * background worker that runs for the object's lifetime. That worker sends each hit, appends a
 * dump line to a text file, or both. The Send methods build a request carrying the fixed client
 * settings captured in the constructor, enqueue it under a lock on the queue and set IsBusy. The
 * worker peeks at the head and handles it according to HasSendRequests and HasWriteDump. It
 * removes the hit only once it counts as processed, so hits leave in order and one is handled at a
 * time. Both events are raised on the worker thread, not the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Timers;
using System.Net;
using System.Windows.Forms;

namespace GoogleAnalytics
{
    public class GoogleAnalyticsCollector
    {
        private readonly string _trackingId;
        private readonly string _clientId;
        private readonly string _appName;
        private readonly string _appVersion;
        private readonly string _clientOs;
        private readonly string _systemLanguage;
        private readonly string _screenResolution;
        private readonly WebProxy _proxy;
        /// <summary>
        /// Dump lines go to GADump.txt in the application's startup folder; each processed hit
        /// appends to it and nothing here truncates it.
        /// </summary>
        private readonly string _dumpFileName = Path.Combine(Application.StartupPath, "GADump.txt");

        /// <summary>
        /// Shared between callers and the worker; every Enqueue, Peek and Dequeue takes a lock on
        /// this queue object.
        /// </summary>
        private readonly Queue<GACRequestCommon> _requests = new Queue<GACRequestCommon>();
        private readonly BackgroundWorker _worker;

        public event EventHandler<CollectorRequestSendFailedEventArgs> CollectorRequestSendFailed;
        public event EventHandler CollectorRequestProcessed;

        public GoogleAnalyticsCollector(string trackingId, string clientId, string appName, string appVersion, string screenResolution, WebProxy proxy)
        {
            _trackingId = trackingId;
            _clientId = clientId;
            _appName = appName;
            _appVersion = appVersion;
            _clientOs = GetOsName();
            // Lowercased culture name, e.g. "en-US" becomes "en-us".
            _systemLanguage = CultureInfo.InstalledUICulture.Name.ToLower();
            _screenResolution = screenResolution;
            _proxy = proxy;
            // Sending starts off and dumping on, so by default hits are only written to the dump
            // file and then dropped from the queue.
            HasSendRequests = false;
            HasWriteDump = true;
            // The worker starts at once, so hits enqueued right after construction are picked up
            // within about a second; nothing in this class requests cancellation.
            _worker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerAsync();  
        }

        public bool HasSendRequests { get; set; }

        public bool HasWriteDump { get; set; }

        /// <summary>
        /// True from the first enqueue until the worker dequeues the last hit, or until an error
        /// escapes to the outer handler in the worker loop.
        /// </summary>
        public bool IsBusy { get; private set; }

        public void SendEvent(string category, int value = 1, string action = null, string label = null)
        {
            lock (_requests)
            {
                // The event is stored with the collector's fixed settings; value defaults to 1,
                // and action and label may be null.
                _requests.Enqueue(new GACRAppEvent(_trackingId, _clientId, _appName, _appVersion, _clientOs, _systemLanguage, _screenResolution, category, value, _proxy, action, label));
                IsBusy = true;
            }
        }

        public void SendScreen(string screenName)
        {
            lock (_requests)
            {
                _requests.Enqueue(new GACRAppScreen(_trackingId, _clientId, _appName, _appVersion, _clientOs, _systemLanguage, _screenResolution, screenName, _proxy));
                IsBusy = true;
            }
        }

        public void SendTiming(string category, int time, string variable = null, string label = null)
        {
            lock (_requests)
            {
                _requests.Enqueue(new GACRAppTiming(_trackingId, _clientId, _appName, _appVersion, _clientOs, _systemLanguage, _screenResolution, category, time, _proxy, variable, label));
                IsBusy = true;
            }
        }

        /// <summary>
        /// Maps the running Windows version to a "Windows NT x.y" string by substring match,
        /// checked in the order below with the first match winning; e.g. "6.1.7601.65536" gives
        /// "Windows NT 6.1", and a version matching none of the checks gives "unknown".
        /// </summary>
        private static string GetOsName()
        {
            string osVersion = Environment.OSVersion.Version.ToString();
            string res = "unknown";
            if (osVersion.Contains("5.1.2600"))
            {
                res = "Windows NT 5.1";
            }
            else if (osVersion.Contains("5.2.3790"))
            {
                res = "Windows NT 5.1";
            }
            else if (osVersion.Contains("6.0.6000"))
            {
                res = "Windows NT 6.0";
            }
            else if (osVersion.Contains("6.0.6002"))
            {
                res = "Windows NT 6.0";
            }
            else if (osVersion.Contains("6.0.6002"))
            {
                res = "Windows NT 6.0";
            }
            else if (osVersion.Contains("6.1.7600"))
            {
                res = "Windows NT 6.1";
            }
            else if (osVersion.Contains("6.1.7601"))
            {
                res = "Windows NT 6.1";
            }
            else if (osVersion.Contains("6.2"))
            {
                res = "Windows NT 6.2";
            }
            else if (osVersion.Contains("6.3"))
            {
                res = "Windows NT 6.3";
            }

            return res;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread: drains the queue completely, then sleeps one second
        /// and checks again, until cancellation is requested.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!_worker.CancellationPending)
            {
                try
                {
                    while (_requests.Count > 0)
                    {
                        // sendRes stays true when sending is off, so the hit is dumped and then
                        // dequeued; when Send returns false, the dump string is built with false,
                        // the hit stays at the head, and the inner loop tries it again at once.
                        bool sendRes = true;
                        bool deletePackage = true;
                        bool sent = false;
                        GACRequestCommon request;
                        // Peek, not Dequeue: the hit must stay queued until it is known to be
                        // processed, and the lock is released before the send so callers can keep
                        // enqueueing.
                        lock (_requests)
                            request = _requests.Peek();
                        try
                        {
                            // Exact type match: a request of any other type, including a subclass
                            // of these three, is neither sent nor dumped but is still dequeued,
                            // because sendRes stays true.
                            if (request.GetType() == typeof(GACRAppScreen))
                            {
                                GACRAppScreen req = (GACRAppScreen)request;
                                if (HasSendRequests)
                                    sent = sendRes = req.Send(100000);
                                if (HasWriteDump)
                                {
                                    string msg = req.GetDumpString(sendRes).ToString();
                                    // An empty dump string writes nothing to the file.
                                    if (msg != string.Empty)
                                        File.AppendAllText(_dumpFileName, msg);
                                }
                            }
                            else if (request.GetType() == typeof(GACRAppTiming))
                            {
                                GACRAppTiming req = (GACRAppTiming)request;
                                if (HasSendRequests)
                                    sent = sendRes = req.Send(100000);
                                if (HasWriteDump)
                                {
                                    string msg = req.GetDumpString(sendRes).ToString();
                                    if (msg != string.Empty)
                                        File.AppendAllText(_dumpFileName, msg);
                                }
                            }
                            else if (request.GetType() == typeof(GACRAppEvent))
                            {
                                GACRAppEvent req = (GACRAppEvent)request;
                                if (HasSendRequests)
                                    sent = sendRes = req.Send(100000);
                                if (HasWriteDump)
                                {
                                    string msg = req.GetDumpString(sendRes).ToString();
                                    if (msg != string.Empty)
                                        File.AppendAllText(_dumpFileName, msg);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A thrown send, or a thrown file write when no send succeeded, leaves
                            // the hit at the head. The inner loop then retries it at once, without
                            // the one-second pause.
                            deletePackage = sent;
                            if (CollectorRequestSendFailed != null)
                            {
                                CollectorRequestSendFailed(this, new CollectorRequestSendFailedEventArgs(ex.Message));
                            }
                        }
                        // Removal needs a successful or skipped send and no exception, unless the
                        // exception came after a successful send.
                        if (sendRes && deletePackage)
                        {
                            lock (_requests)
                                _requests.Dequeue();
                            if (CollectorRequestProcessed != null)
                            {
                                CollectorRequestProcessed(this, EventArgs.Empty);
                            }

                            // IsBusy clears only when this dequeue empties the queue; a hit
                            // enqueued between these two locks keeps it true.
                            lock (_requests)
                            {
                                if (_requests.Count == 0)
                                {
                                    IsBusy = false;
                                }
                            }
                        }
                    }
                    // Reached only once the queue is empty, so new hits wait up to one second.
                    Thread.Sleep(1000);

                }
                catch (Exception ex)
                {
                    // Catches failures outside the per-hit handler, such as an exception thrown by
                    // a CollectorRequestProcessed handler; IsBusy is cleared even if hits remain,
                    // and the outer loop resumes without the one-second pause.
                    IsBusy = false;
                    if (CollectorRequestSendFailed != null)
                    {
                        CollectorRequestSendFailed(this, new CollectorRequestSendFailedEventArgs(ex.Message));
                    }
                }
            }
        }
    }
}
